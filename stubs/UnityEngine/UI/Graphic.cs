// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic: colour, material and raycast target of a UI element, and its mesh built by OnPopulateMesh and the mesh modifiers.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>Something that changes a Graphic's mesh after the Graphic has filled it (mesh effects).</summary>
	public interface IMeshModifier
	{
		void ModifyMesh(VertexHelper verts);
	}

	/// <summary>
	/// Nothing is drawn, but the mesh is really built: SetVerticesDirty queues the graphic, and the
	/// canvas update (see CanvasUpdateRegistry) calls OnPopulateMesh and then every IMeshModifier
	/// on the GameObject, and keeps the result.
	/// </summary>
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultUI;

		[SerializeField]
		protected Material m_Material;

		[SerializeField]
		Color m_Color = Color.white;

		[SerializeField]
		bool m_RaycastTarget = true;

		[NonSerialized]
		internal UIVertex[] m_MeshVertices = new UIVertex[0];

		[NonSerialized]
		internal int[] m_MeshIndices = new int[0];

		/// <summary>The material UI graphics draw with when none is set.</summary>
		public static Material defaultGraphicMaterial => s_DefaultUI ?? (s_DefaultUI = new Material("Default UI Material"));

		protected Graphic()
		{
		}

		public virtual Color color
		{
			get { return m_Color; }
			set
			{
				if (m_Color != value)
				{
					m_Color = value;
					SetVerticesDirty();
				}
			}
		}

		/// <summary>Whether raycasts (clicks) can hit this graphic.</summary>
		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		/// <summary>The material set on the graphic, or the default UI material.</summary>
		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
			set { m_Material = value; }
		}

		public RectTransform rectTransform => (RectTransform)transform;

		/// <summary>The nearest enabled Canvas above (or on) this graphic, or null.</summary>
		internal Canvas canvas
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.parent)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null && c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>Queues the mesh to be built again at the next canvas update; only an active graphic is queued.</summary>
		public virtual void SetVerticesDirty()
		{
			if (!IsActive())
			{
				return;
			}
			CanvasUpdateRegistry.RegisterGraphicForRebuild(this);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetVerticesDirty();
		}

		public virtual void SetNativeSize()
		{
		}

		/// <summary>Builds the mesh: OnPopulateMesh (nothing for a negative-size rect), then the mesh modifiers.</summary>
		internal void Rebuild()
		{
			var vh = new VertexHelper();
			Rect r = rectTransform.rect;
			if (r.width >= 0f && r.height >= 0f)
			{
				OnPopulateMesh(vh);
			}
			foreach (IMeshModifier modifier in GetComponents<IMeshModifier>())
			{
				modifier.ModifyMesh(vh);
			}
			m_MeshVertices = vh.Vertices;
			m_MeshIndices = vh.Indices;
		}

		/// <summary>The default mesh: one quad over the rect, in the graphic's colour, UVs 0 to 1.</summary>
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			Rect r = GetPixelAdjustedRect();
			Color32 c = color;
			vh.Clear();
			vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
			vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}

		/// <summary>The rect the mesh covers: the RectTransform's rect (no pixel snapping without a pixel-perfect canvas).</summary>
		internal Rect GetPixelAdjustedRect()
		{
			return rectTransform.rect;
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
