/*
 * One pointer for the map scrolling: the first touch on a device, else the left mouse button. A
 * touch or press counts in its release frame too, so IsTouchEnded can be read inside IsTouch. The
 * mouse delta is the move since the previous frame while the button is held.
 */
using UnityEngine;

public static class WelrinorTouchInput
{
	private static Vector2 lastMouse;
	private static Vector2 mouseDelta;
	private static int mouseFrame = -1;

	/// <summary>
	/// Whether a finger or the mouse button is down, or was released this frame.
	/// </summary>
	public static bool IsTouch()
	{
		return Input.touches.Length > 0 || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0);
	}

	public static bool IsTouchMoved()
	{
		Touch[] touches = Input.touches;
		if (touches.Length > 0)
		{
			return touches[0].phase == TouchPhase.Moved;
		}
		return Input.GetMouseButton(0) && MouseDelta() != Vector2.zero;
	}

	public static bool IsTouchEnded()
	{
		Touch[] touches = Input.touches;
		if (touches.Length > 0)
		{
			return touches[0].phase == TouchPhase.Ended || touches[0].phase == TouchPhase.Canceled;
		}
		return Input.GetMouseButtonUp(0);
	}

	/// <summary>
	/// Screen position of the pointer.
	/// </summary>
	public static Vector2 GetTouchPosition()
	{
		Touch[] touches = Input.touches;
		return touches.Length > 0 ? touches[0].position : (Vector2)Input.mousePosition;
	}

	/// <summary>
	/// Pointer move since the previous frame.
	/// </summary>
	public static Vector2 GetTouchDelta()
	{
		Touch[] touches = Input.touches;
		return touches.Length > 0 ? touches[0].deltaPosition : MouseDelta();
	}

	private static Vector2 MouseDelta()
	{
		if (mouseFrame != Time.frameCount)
		{
			Vector2 position = Input.mousePosition;
			bool held = mouseFrame == Time.frameCount - 1 && Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0);
			mouseDelta = held ? position - lastMouse : Vector2.zero;
			lastMouse = position;
			mouseFrame = Time.frameCount;
		}
		return mouseDelta;
	}
}
