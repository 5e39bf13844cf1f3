using UnityEngine;
using UnityEngine.SceneManagement;

public class WelrinorSceneActivator: MonoBehaviour {
	//Set this value from the Inspector as an increasing number
	public enum LevelEnum
	{
		MENU = 0,
		MAP = 1,
		GAME = 2
	};

	public LevelEnum myLevel;

	//Will be activated only on the level it was set to active
	public GameObject[] content;

 
	void Awake () {
		if (content.Length == 0) {
			WelrinorLog.Error (gameObject.name + " : Please initialized content ");
		}
		//Prevent the GameObject from being destroyed
		DontDestroyOnLoad (gameObject);
		
		//Register the OnLevelWasLoadedNew function when the scene has loaded
		SceneManager.sceneLoaded -= OnLevelWasLoadedNew;
		SceneManager.sceneLoaded += OnLevelWasLoadedNew;
		Show (false);
	}
	
	void OnDestroy () {
		//Unregister the function when the GameObject is destroyed
		SceneManager.sceneLoaded -= OnLevelWasLoadedNew;
	}
	


	void OnLevelWasLoadedNew (Scene scene, LoadSceneMode mode) {
		Show (scene.buildIndex == GetLevelNum (myLevel));
	}

	void Show (bool val) {
		foreach (GameObject g in content) {
			if (g != null) {
				g.SetActive (val);
			}
		}
	}



	int GetLevelNum (LevelEnum level) {
		if(level == LevelEnum.MENU) {
			return 2;  
		} else if (level == LevelEnum.MAP) {
			return 3; 
		} else if (level == LevelEnum.GAME) {
			return 4;
		} else {
			return -1;
		}
	}
}
