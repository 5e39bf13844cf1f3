// Stand-in for Unity's Camera (no rendering): Camera.main by the MainCamera tag, and screen/viewport/world conversions for a camera looking along its +z.
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		private static Camera cachedMain;
		private float? m_Aspect;

		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float aspect { get { return m_Aspect ?? (pixelHeight > 0 ? pixelWidth / pixelHeight : 1f); } set { m_Aspect = value; } }
		private float pixelWidth { get { return Screen.width * rect.width; } }
		private float pixelHeight { get { return Screen.height * rect.height; } }

		public static Camera main
		{
			get
			{
				if (cachedMain != null && cachedMain.isActiveAndEnabled && cachedMain.CompareTag("MainCamera")) return cachedMain;
				cachedMain = null;
				foreach (var c in Object.FindObjectsOfType<Camera>())
					if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return cachedMain = c;
				return null;
			}
		}

		private float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			var local = new Vector3((v.x * 2f - 1f) * h * aspect, (v.y * 2f - 1f) * h, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0f) h = 1e-6f;
			return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
		}

		private Vector3 ScreenToViewportPoint(Vector3 s)
		{
			return new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, s.z);
		}

		private Vector3 ViewportToScreenPoint(Vector3 v)
		{
			return new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
	}
}
