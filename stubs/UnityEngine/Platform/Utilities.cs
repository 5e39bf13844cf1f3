// Stand-in for Unity's small utilities: RectTransformUtility point mapping, StackTraceUtility, and an immediate-mode GUI that draws nothing: the host presses a button by its text and types into a field by its number (Engine.PressGuiButton, Engine.TypeGuiText).
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return System.Environment.StackTrace; }
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		// The OnGUI pass of a frame: the button text the host presses, the field texts it types (by order drawn), what was drawn.
		internal static string pressed;
		internal static bool hit;
		internal static System.Collections.Generic.Dictionary<int, string> typed = new System.Collections.Generic.Dictionary<int, string>();
		internal static readonly System.Collections.Generic.List<string> drawn = new System.Collections.Generic.List<string>();
		internal static int fields;

		public delegate void WindowFunction(int id);
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { func(id); return clientRect; }
		public static bool Button(Rect position, string text) { return Press(text); }

		internal static bool Press(string text)
		{
			string label = string.Join(" ", (text ?? "").Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries));
			drawn.Add(label);
			if (label != pressed) return false;
			hit = true;
			return true;
		}

		internal static string Field(string text)
		{
			fields++;
			drawn.Add("[" + fields + "] " + text);
			return typed.TryGetValue(fields, out var t) ? t : text;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return null; }
		public static GUILayoutOption Height(float height) { return null; }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Press(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
	}
}
