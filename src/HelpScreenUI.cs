/*
 * Shows the help screen at a given tab. On first use it loads the content prefab from Resources
 * and keeps it as a child of this object.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class HelpScreenUI : WelrinorSingletonSafe<HelpScreenUI>
{
	public enum TabType
	{
		BALLS,
	}
	
	public HelpScreenUIContent content;
	string resourceName = "HelpScreenContent";

	public void Show(TabType tab)
	{
		Check ();
		content.Show (tab);
	}

	void Check()
	{
		if (content == null)
		{
			GameObject obj = Instantiate (Resources.Load (resourceName)) as GameObject;
			obj.transform.SetParent (transform, false);
			obj.name = resourceName;
			content = obj.GetComponent<HelpScreenUIContent>();
		}
	}
}
