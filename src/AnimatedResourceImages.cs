/*
 * Flips an Image's override sprite through sprites loaded from the path prefix plus each file
 * name, one frame per half second, looping while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using System.Collections;

public class AnimatedResourceImages : MonoBehaviour
{
	public string resourcePath;
	public string[] fileNames;
	private Image myImg;

	void Awake() {
		myImg = GetComponent<Image>();
	}

	void OnEnable()
	{
		if (!string.IsNullOrEmpty(resourcePath) && fileNames != null && fileNames.Length > 0) {
			StartCoroutine(Animate());
		}
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	IEnumerator Animate()
	{
		int index = 0;
		float lastTime = Time.realtimeSinceStartup;
		while (true) {
			myImg.overrideSprite = WelrinorSingleton<ResourceLoader>.Instance.GetSprite(resourcePath + fileNames [index], true);
			// Real time rather than scaled time, so frames keep advancing when Time.timeScale is
			// zero.
			while (Time.realtimeSinceStartup - lastTime < 0.5f) {
				yield return null;
			}
			lastTime = Time.realtimeSinceStartup;
			index = (index + 1) % fileNames.Length;
		}
	}

}
