// Stand-in for Unity's Renderer and SpriteRenderer: plain components that keep material, sprite, colour and sorting values (nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		[SerializeField]
		Material m_SharedMaterial;

		/// <summary>Whether the shared material has already been replaced by this renderer's own copy.</summary>
		bool m_OwnsMaterial;

		[SerializeField]
		int m_SortingOrder;

		[SerializeField]
		string m_SortingLayerName = "Default";

		internal virtual string DefaultMaterialName => "Default-Material";

		/// <summary>Renderers are enabled or not on their own; a Renderer is not a Behaviour.</summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>
		/// This renderer's own material: on first use a copy of the shared one (named "... (Instance)")
		/// replaces it, so changes to it touch no other renderer, as in Unity.
		/// </summary>
		public Material material
		{
			get
			{
				if (!m_OwnsMaterial)
				{
					Material shared = m_SharedMaterial ?? new Material(DefaultMaterialName);
					m_SharedMaterial = new Material(shared) { name = shared.name + " (Instance)" };
					m_OwnsMaterial = true;
				}
				return m_SharedMaterial;
			}
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}

		public string sortingLayerName
		{
			get { return m_SortingLayerName; }
			set { m_SortingLayerName = value; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField]
		Sprite m_Sprite;

		[SerializeField]
		Color m_Color = Color.white;

		internal override string DefaultMaterialName => "Sprites-Default";

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}
}
