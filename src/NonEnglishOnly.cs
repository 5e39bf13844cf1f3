/*
 * Shows the object only for non-English languages. Subscribing in Awake keeps it listening while
 * inactive, so it can reappear after a language change.
 */
using UnityEngine;

public class NonEnglishOnly : MonoBehaviour {

	void Awake()
	{
		TextStrings.LanguageChanged += Refresh;
	}

	void OnDestroy()
	{
		TextStrings.LanguageChanged -= Refresh;
	}

	void OnEnable()
	{
		Refresh();
	}

	public void Refresh()
	{
		if (TextStrings.HasInstance && this != null)
		{
			gameObject.SetActive(!TextStrings.Instance.IsEnglish());
		}
	}
}
