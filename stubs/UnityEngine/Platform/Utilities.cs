// Stand-in for Unity's small utilities: RectTransformUtility point mapping, StackTraceUtility, and an immediate-mode GUI that draws nothing and is never clicked.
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
		public delegate void WindowFunction(int id);
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
		public static bool Button(Rect position, string text) { return false; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return null; }
		public static GUILayoutOption Height(float height) { return null; }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
	}
}
