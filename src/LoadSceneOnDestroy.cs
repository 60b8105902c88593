using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneOnDestroy : MonoBehaviour {
	public string sceneName;
    public GameObject  activeObject;

    /// <summary>
    /// The scene also loads when this object is destroyed because its own scene is unloading.
    /// </summary>
    void OnDestroy(){
       if(activeObject != null)
       {
           activeObject.SetActive(true);
       }
       
       Application.LoadLevel(sceneName);
	}

    public void setAfterDestroySceneName(string name){
        sceneName = name;
    }

}
