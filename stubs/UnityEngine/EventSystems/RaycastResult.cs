// Stand-in for Unity's RaycastResult: one UI object hit by a raycaster at a screen point.
namespace UnityEngine.EventSystems
{
	public struct RaycastResult
	{
		public GameObject gameObject;

		public BaseRaycaster module;

		/// <summary>Draw order of the hit graphic in its canvas; higher is drawn on top.</summary>
		public int depth;

		public Vector2 screenPosition;
	}
}
