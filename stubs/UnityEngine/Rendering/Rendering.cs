// Stand-in for Unity's scene rendering components (no renderer): Canvas, CanvasGroup, Renderer, SpriteRenderer, TextMesh keep their values.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}

	public class CanvasGroup : Behaviour
	{
		[SerializeField] private float m_Alpha = 1f;
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Material material { get; set; }
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
