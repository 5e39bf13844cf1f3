// Stand-in for Unity's Input (no devices): the host sets the pointer and keys through UnityEngine.Host.InputState; edges are seen once by the game.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27, A = 97, B = 98, T = 116 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return Host.InputState.Frame().mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && Host.InputState.Frame().mouseDown; }
		public static bool GetMouseButtonDown(int button) { var f = Host.InputState.Frame(); return button == 0 && f.mouseDown && !f.prevMouseDown; }
		public static bool GetMouseButtonUp(int button) { var f = Host.InputState.Frame(); return button == 0 && !f.mouseDown && f.prevMouseDown; }
		public static int touchCount { get { return Host.InputState.Frame().touches.Length; } }
		public static Touch[] touches { get { return (Touch[])Host.InputState.Frame().touches.Clone(); } }
		public static Touch GetTouch(int index) { return Host.InputState.Frame().touches[index]; }
		public static bool GetKey(KeyCode key) { return Host.InputState.Frame().keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { var f = Host.InputState.Frame(); return f.keys.Contains(key) && !f.prevKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { var f = Host.InputState.Frame(); return !f.keys.Contains(key) && f.prevKeys.Contains(key); }
	}
}

namespace UnityEngine.Host
{
	// Host side of Input. Set the state between frames; the game sees it from the next frame on.
	// A press or release shows once as GetMouseButtonDown/Up (and touch phase Began/Ended) in the first frame that reads input after it.
	// Keep a press for at least one frame before releasing it. A touch also moves the mouse, as on a device.
	public static class InputState
	{
		internal class Snapshot
		{
			public Vector3 mouse; public bool mouseDown, prevMouseDown;
			public Touch[] touches = new Touch[0];
			public HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
		}

		private static Vector2 mouse, touchPos, lastTouchPos;
		private static bool mouseDown, touchDown, touchWasDown;
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static Snapshot frame = new Snapshot();
		private static int frameNumber = -1;

		public static void SetMouse(Vector2 position, bool down) { mouse = position; mouseDown = down; }
		public static void SetTouch(Vector2 position, bool down) { touchPos = position; touchDown = down; SetMouse(position, down); }
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		public static void Clear() { mouseDown = touchDown = touchWasDown = false; keys.Clear(); frame = new Snapshot(); frameNumber = -1; }

		internal static Snapshot Frame()
		{
			if (frameNumber == Time.frameCount) return frame;
			if (Time.frameCount < frameNumber) { frame = new Snapshot(); touchWasDown = false; }
			frameNumber = Time.frameCount;
			var prev = frame;
			frame = new Snapshot { mouse = mouse, mouseDown = mouseDown, prevMouseDown = prev.mouseDown, keys = new HashSet<KeyCode>(keys), prevKeys = prev.keys };
			if (touchDown || touchWasDown)
			{
				TouchPhase phase = !touchWasDown ? TouchPhase.Began : !touchDown ? TouchPhase.Ended : touchPos != lastTouchPos ? TouchPhase.Moved : TouchPhase.Stationary;
				frame.touches = new[] { new Touch { position = touchPos, deltaPosition = touchWasDown ? touchPos - lastTouchPos : Vector2.zero, phase = phase } };
			}
			touchWasDown = touchDown;
			lastTouchPos = touchPos;
			return frame;
		}
	}
}
