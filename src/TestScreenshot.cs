/*
 * A Photo button at the bottom-right toggles the PhotoUI popup: it closes the popup when its
 * tweener object is active in the hierarchy and shows it otherwise.
 */
using Welrinor;
using UnityEngine;

public class TestScreenshot : MonoBehaviour {
	
	void SharePhoto () {
		if(WelrinorSingletonSafe<PhotoUI>.Instance.myTweener.gameObject.activeInHierarchy)
		{
			WelrinorSingletonSafe<PhotoUI>.Instance.Close();
		}
		else
		{
			WelrinorSingletonSafe<PhotoUI>.Instance.Show(true);
		}
	}

	void OnGUI()
	{
		int width = Screen.width / 8;
		int height = Screen.width / 15;
		if(GUI.Button(new Rect(Screen.width - width - 40, (Screen.height - height - 10), width, height), "Photo"))
        {
            this.SharePhoto();
        }

    }

}
