// Stand-in for Coffee.UIEffects (UIEffect): src imports the namespace but calls none of its effects, so the effect leaves the mesh as it is.
using UnityEngine.UI;

namespace Coffee.UIEffects
{
	public class UIEffect : BaseMeshEffect
	{
		protected UIEffect()
		{
		}

		public override void ModifyMesh(VertexHelper vh)
		{
		}
	}
}
