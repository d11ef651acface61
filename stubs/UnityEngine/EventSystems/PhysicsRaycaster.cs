// Stand-in for Unity's PhysicsRaycaster: on a camera, finds the nearest 3D collider under a screen point.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class PhysicsRaycaster : BaseRaycaster
	{
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Camera camera = GetComponent<Camera>();
			if (camera != null && camera.isActiveAndEnabled && Physics.Raycast(camera.ScreenPointToRay(eventData.position), out RaycastHit hit))
			{
				resultAppendList.Add(new RaycastResult { gameObject = hit.collider.gameObject, module = this, screenPosition = eventData.position });
			}
		}
	}
}
