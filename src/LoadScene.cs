using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour {
	/// <summary>
	/// The name of the scene.
	/// </summary>
	public string m_sceneName;
	/// <summary>
	/// The time before to load the scene with m_sceneName.
	/// </summary>
	public float m_autoLoad;

    public void Start(){
		// Zero or less disables the automatic load; Load can still be called from a button.
		if(m_autoLoad > 0){
			Invoke("Load", m_autoLoad);
		}
	}

	public void Load(){
        // Pools are cleared inside the fade callback, just before the new scene loads.
        SceneSystem.StartFadeInOut(() => {
			PoolManager.ClearAll();
			SceneManager.LoadScene(m_sceneName);
		});
	}
}
