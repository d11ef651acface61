// Stand-in for Unity's UnityEngine.UI.LayoutElement: size wishes that a parent layout reads; -1 leaves a size unset.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		[SerializeField]
		float m_PreferredWidth = -1f;

		protected LayoutElement()
		{
		}

		/// <summary>The preferred width; changing it makes the parent layout group lay out again.</summary>
		public virtual float preferredWidth
		{
			get { return m_PreferredWidth; }
			set
			{
				if (m_PreferredWidth != value)
				{
					m_PreferredWidth = value;
					LayoutGroup parent = (object)transform.parent != null ? transform.parent.GetComponent<LayoutGroup>() : null;
					if (parent != null)
					{
						parent.SetDirty();
					}
				}
			}
		}
	}
}
