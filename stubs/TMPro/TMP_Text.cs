// Stand-in for TextMesh Pro's TMP_Text and TextMeshProUGUI: text components that keep their text and style values (no glyphs are laid out or drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField]
		protected string m_text = string.Empty;

		[SerializeField]
		protected TMP_ColorGradient m_fontColorGradientPreset;

		[SerializeField]
		protected float m_fontSize = 36f;

		[SerializeField]
		protected float m_fontSizeMax = 72f;

		[SerializeField]
		protected int m_maxVisibleCharacters = 99999;

		public virtual string text
		{
			get { return m_text; }
			set
			{
				if (m_text == value)
				{
					return;
				}
				m_text = value;
				SetVerticesDirty();
			}
		}

		/// <summary>A shared colour gradient applied over the text's colour.</summary>
		public TMP_ColorGradient colorGradientPreset
		{
			get { return m_fontColorGradientPreset; }
			set
			{
				m_fontColorGradientPreset = value;
				SetVerticesDirty();
			}
		}

		/// <summary>The point size of the text.</summary>
		public float fontSize
		{
			get { return m_fontSize; }
			set
			{
				if (m_fontSize != value)
				{
					m_fontSize = value;
					SetVerticesDirty();
				}
			}
		}

		/// <summary>The largest point size that auto-sizing may use.</summary>
		public float fontSizeMax
		{
			get { return m_fontSizeMax; }
			set
			{
				if (m_fontSizeMax != value)
				{
					m_fontSizeMax = value;
					SetVerticesDirty();
				}
			}
		}

		/// <summary>How many characters of the text show, from the start (a typewriter reveal).</summary>
		public int maxVisibleCharacters
		{
			get { return m_maxVisibleCharacters; }
			set
			{
				if (m_maxVisibleCharacters != value)
				{
					m_maxVisibleCharacters = value;
					SetVerticesDirty();
				}
			}
		}

		/// <summary>No glyphs are laid out here, so the text has no mesh.</summary>
		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			toFill.Clear();
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
		protected TextMeshProUGUI()
		{
		}
	}
}
