using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of a prefab under its own object and hands them out in turn, so traps are
/// reused rather than created.
/// </summary>
public class PoolManager : MonoBehaviour
{
    private Dictionary<GameObject, Queue<GameObject>> pools = new Dictionary<GameObject, Queue<GameObject>>();

    public void CreatePool(GameObject prefab, int count)
    {
        Queue<GameObject> pool = new Queue<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject copy = Instantiate(prefab);
            copy.SetActive(false);
            copy.transform.parent = transform;
            pool.Enqueue(copy);
        }
        pools[prefab] = pool;
    }

    public void ReuseObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        // The copy goes back to the end of the queue, so the oldest one is taken next.
        GameObject copy = pools[prefab].Dequeue();
        pools[prefab].Enqueue(copy);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.SetActive(true);
    }
}
