// Stand-in for Unity's UnityEngine.UI graphics (no renderer): Graphic, MaskableGraphic, Image, RawImage, Text keep their values.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] protected Color m_Color = Color.white;
		[SerializeField] protected Material m_Material;
		private float crossFadeAlpha = 1f;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
		public bool raycastTarget { get; set; } = true;
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { crossFadeAlpha = alpha; }
		public virtual void SetNativeSize() { }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		[SerializeField] private Sprite m_Sprite;
		private Sprite m_OverrideSprite;
		private float m_FillAmount = 1f;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
		public Type type { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool preserveAspect { get; set; }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		private TextGenerator generator;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMaxSize { get; set; } = 40;
		public TextGenerator cachedTextGenerator { get { return generator ?? (generator = new TextGenerator(this)); } }
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class TextGenerator
	{
		private readonly UI.Text text;
		internal TextGenerator(UI.Text text) { this.text = text; }
		public int fontSizeUsedForBestFit { get { return text.resizeTextForBestFit ? text.resizeTextMaxSize : text.fontSize; } }
	}
}
