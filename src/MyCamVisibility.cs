/*
 * Tracks whether the object's viewport y lies between -1.5 and 2, a margin around the screen, and
 * raises VisibilityChanged on each change. The first Check, deferred a frame after Start, always
 * raises it.
 */
using UnityEngine;

public class MyCamVisibility : MonoBehaviour {

	/// <summary>
	/// is visbile on cam or not
	/// </summary>
	public bool isVisbile;

	/// <summary>
	/// event for if change visibility
	/// </summary>
	public System.Action VisibilityChanged = delegate () { };
	bool first = true;

	private void Start()
	{
		first = true;
		Welrinor.WelrinorTween.Instance.DelayFrame(Check);
	}

	public void Check()
	{
		Vector3 ViewportPostion = Camera.main.WorldToViewportPoint(transform.position);

		float yPos = ViewportPostion.y;

		ShowMe(-1.5f < yPos && yPos < 2);
	}

	private void ShowMe(bool show)
	{
		if (this.first || this.isVisbile != show)
		{
			this.first = false;
			this.isVisbile = show;
			VisibilityChanged();
		}
	}
}
