// Stand-in for TextMesh Pro (namespace TMPro, no renderer): text components and input field that keep their text, font and style values.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_FontAsset : ScriptableObject { }

	public static class ShaderUtilities
	{
		public static int ID_UnderlayColor = Shader.PropertyToID("_UnderlayColor");
	}

	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] protected string m_text = "";
		[SerializeField] protected TMP_FontAsset m_fontAsset;
		[SerializeField] protected Material m_sharedMaterial;
		[SerializeField] protected float m_fontSize = 36f;
		Material m_fontMaterial;

		public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
		public TMP_FontAsset font { get { return m_fontAsset; } set { m_fontAsset = value; } }
		public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
		public float characterSpacing { get; set; }
		public Vector4 margin { get; set; }
		public bool isRightToLeftText { get; set; }
		public bool enableAutoSizing { get; set; }
		public Material fontSharedMaterial { get { return m_sharedMaterial; } set { m_sharedMaterial = value; m_fontMaterial = null; } }
		// The first read makes an instance of the shared material that this text alone uses from then on.
		public Material fontMaterial
		{
			get
			{
				if (m_fontMaterial == null) m_sharedMaterial = m_fontMaterial = m_sharedMaterial != null ? new Material(m_sharedMaterial) : new Material(Shader.Find("TextMeshPro/Distance Field"));
				return m_fontMaterial;
			}
			set { m_sharedMaterial = m_fontMaterial = value; }
		}
		// No mesh to rebuild or pad.
		public void UpdateMeshPadding() { }
		public void ForceMeshUpdate() { }
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TMP_InputField : Selectable
	{
		[SerializeField] protected string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}
}
