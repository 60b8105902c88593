using UnityEngine;

/// <summary>
/// Slides to and fro across the tower, between the walls, inside its group that scrolls down with
/// the tower.
/// </summary>
public class Saw : MonoBehaviour
{
    public float speed;
    // The saw turns back when its x passes this distance from the middle of the tower.
    public float maxX;

    private Vector3 startPosition;
    private float direction = 1f;

    private Vector3 savedPosition;
    private float savedDirection;

    void Start()
    {
        startPosition = transform.localPosition;
    }

    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime, 0f, 0f);
        if (transform.localPosition.x > maxX)
        {
            direction = -1f;
        }
        if (transform.localPosition.x < -maxX)
        {
            direction = 1f;
        }
    }

    public void resetPosition()
    {
        transform.localPosition = startPosition;
        direction = 1f;
    }

    public void savePos()
    {
        savedPosition = transform.localPosition;
        savedDirection = direction;
    }

    public void loadPos()
    {
        transform.localPosition = savedPosition;
        direction = savedDirection;
    }
}
