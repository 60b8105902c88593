using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneOnDestroy : MonoBehaviour {
	public string sceneName;
    public GameObject  activeObject;

    /// <summary>
    /// The scene does not load when this object is destroyed because its own scene is unloading
    /// or the application quits, so the scene change asked for stands.
    /// </summary>
    void OnDestroy(){
       if(!gameObject.scene.isLoaded)
       {
           return;
       }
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
