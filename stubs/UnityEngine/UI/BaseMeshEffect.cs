// Stand-in for Unity's UnityEngine.UI.BaseMeshEffect: a component that changes the mesh of the Graphic on its GameObject.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
	{
		Graphic m_Graphic;

		protected BaseMeshEffect()
		{
		}

		/// <summary>The Graphic on the same GameObject.</summary>
		protected Graphic graphic
		{
			get
			{
				if (m_Graphic == null)
				{
					m_Graphic = GetComponent<Graphic>();
				}
				return m_Graphic;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (graphic != null)
			{
				graphic.SetVerticesDirty();
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			if (graphic != null)
			{
				graphic.SetVerticesDirty();
			}
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}
}
