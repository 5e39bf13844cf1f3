using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[ExecuteInEditMode]
/// <summary>
/// Truncate the text if more than 8 chars,
/// if RTL then truncate from FRONT else truncate from BACK
/// Final string must be max 8 chars long, including the fulstop.
/// </summary>
public class TruncateName : WelrinorText
{
	public const int MAX_WIDTH = 8;


	private void OnEnable()
	{
		if (Application.isPlaying)
		{
			Refresh();
		}
	}

	public void SetText(string text)
	{
		Set(text);

		// Text must be set before refreshing
		Refresh();
	}

	public void Refresh()
	{
		Set(WelrinorStringLib.Truncate(Get(), MAX_WIDTH));
	}
}
