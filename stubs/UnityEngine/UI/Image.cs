// Stand-in for Unity's UnityEngine.UI.Image: a sprite drawn over the rect, simple or 9-sliced, whose mesh is really built.
using UnityEngine.Sprites;

namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple,
			Sliced
		}

		/// <summary>The pixels per UI unit of a canvas, which Unity sets to 100 by default.</summary>
		const float ReferencePixelsPerUnit = 100f;

		[SerializeField]
		Sprite m_Sprite;

		[SerializeField]
		Type m_Type = Type.Simple;

		[SerializeField]
		bool m_PreserveAspect;

		[SerializeField]
		bool m_FillCenter = true;

		[SerializeField]
		float m_FillAmount = 1f;

		protected Image()
		{
		}

		public Sprite sprite
		{
			get { return m_Sprite; }
			set
			{
				if ((object)m_Sprite != value)
				{
					m_Sprite = value;
					SetVerticesDirty();
				}
			}
		}

		public Type type
		{
			get { return m_Type; }
			set
			{
				if (m_Type != value)
				{
					m_Type = value;
					SetVerticesDirty();
				}
			}
		}

		/// <summary>Keeps the sprite's aspect ratio inside the rect (simple images).</summary>
		public bool preserveAspect
		{
			get { return m_PreserveAspect; }
			set
			{
				if (m_PreserveAspect != value)
				{
					m_PreserveAspect = value;
					SetVerticesDirty();
				}
			}
		}

		/// <summary>Whether a sliced image fills its centre part.</summary>
		public bool fillCenter
		{
			get { return m_FillCenter; }
			set
			{
				if (m_FillCenter != value)
				{
					m_FillCenter = value;
					SetVerticesDirty();
				}
			}
		}

		/// <summary>How much of a filled image shows, kept between 0 and 1.</summary>
		public float fillAmount
		{
			get { return m_FillAmount; }
			set
			{
				value = Mathf.Clamp01(value);
				if (m_FillAmount != value)
				{
					m_FillAmount = value;
					SetVerticesDirty();
				}
			}
		}

		float PixelsPerUnit => m_Sprite != null ? m_Sprite.m_PixelsPerUnit / ReferencePixelsPerUnit : 1f;

		bool HasBorder => m_Sprite != null && m_Sprite.m_Border != Vector4.zero;

		/// <summary>Sizes the rect to the sprite's size in pixels (anchors drawn together so the size is absolute).</summary>
		public override void SetNativeSize()
		{
			if (m_Sprite == null)
			{
				return;
			}
			float ppu = PixelsPerUnit;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(m_Sprite.m_Rect.width / ppu, m_Sprite.m_Rect.height / ppu);
			SetVerticesDirty();
		}

		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			if (m_Sprite == null)
			{
				base.OnPopulateMesh(toFill);
				return;
			}
			if (m_Type == Type.Sliced && HasBorder)
			{
				GenerateSliced(toFill);
			}
			else
			{
				GenerateSimple(toFill);
			}
		}

		void GenerateSimple(VertexHelper vh)
		{
			Rect r = GetPixelAdjustedRect();
			if (m_PreserveAspect)
			{
				r = PreserveAspect(r);
			}
			Vector4 uv = DataUtility.GetOuterUV(m_Sprite);
			Color32 c = color;
			vh.Clear();
			vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(uv.x, uv.y));
			vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(uv.x, uv.w));
			vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(uv.z, uv.w));
			vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(uv.z, uv.y));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}

		/// <summary>Shrinks the rect on one axis to the sprite's aspect ratio, keeping the pivot in place.</summary>
		Rect PreserveAspect(Rect r)
		{
			Vector2 size = m_Sprite.m_Rect.size;
			if (size.x <= 0f || size.y <= 0f || r.width <= 0f || r.height <= 0f)
			{
				return r;
			}
			float spriteRatio = size.x / size.y;
			float rectRatio = r.width / r.height;
			Vector2 pivot = rectTransform.pivot;
			if (spriteRatio > rectRatio)
			{
				float height = r.width / spriteRatio;
				r.y += (r.height - height) * pivot.y;
				r.height = height;
			}
			else
			{
				float width = r.height * spriteRatio;
				r.x += (r.width - width) * pivot.x;
				r.width = width;
			}
			return r;
		}

		/// <summary>
		/// Nine quads: the border strips keep their size (scaled down together if the rect is too
		/// small for them), the middle ones stretch; the centre quad only when fillCenter.
		/// </summary>
		void GenerateSliced(VertexHelper vh)
		{
			Vector4 outer = DataUtility.GetOuterUV(m_Sprite);
			Vector4 inner = DataUtility.GetInnerUV(m_Sprite);
			Rect r = GetPixelAdjustedRect();
			float ppu = PixelsPerUnit;
			Vector4 b = m_Sprite.m_Border;
			float left = b.x / ppu, bottom = b.y / ppu, right = b.z / ppu, top = b.w / ppu;
			if (left + right > r.width && left + right > 0f)
			{
				float k = r.width / (left + right);
				left *= k;
				right *= k;
			}
			if (bottom + top > r.height && bottom + top > 0f)
			{
				float k = r.height / (bottom + top);
				bottom *= k;
				top *= k;
			}
			float[] xs = { r.xMin, r.xMin + left, r.xMax - right, r.xMax };
			float[] ys = { r.yMin, r.yMin + bottom, r.yMax - top, r.yMax };
			float[] us = { outer.x, inner.x, inner.z, outer.z };
			float[] vs = { outer.y, inner.y, inner.w, outer.w };
			Color32 c = color;
			vh.Clear();
			for (int x = 0; x < 3; x++)
			{
				for (int y = 0; y < 3; y++)
				{
					if (!m_FillCenter && x == 1 && y == 1)
					{
						continue;
					}
					int start = vh.currentVertCount;
					vh.AddVert(new Vector3(xs[x], ys[y]), c, new Vector2(us[x], vs[y]));
					vh.AddVert(new Vector3(xs[x], ys[y + 1]), c, new Vector2(us[x], vs[y + 1]));
					vh.AddVert(new Vector3(xs[x + 1], ys[y + 1]), c, new Vector2(us[x + 1], vs[y + 1]));
					vh.AddVert(new Vector3(xs[x + 1], ys[y]), c, new Vector2(us[x + 1], vs[y]));
					vh.AddTriangle(start, start + 1, start + 2);
					vh.AddTriangle(start + 2, start + 3, start);
				}
			}
		}
	}
}
