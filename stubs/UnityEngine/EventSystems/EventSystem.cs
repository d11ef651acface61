// Stand-in for Unity's EventSystem with its standalone input module: a press and release of the mouse on the same object sends that object's IPointerClickHandler a click.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Each frame it reads the mouse. On a press it asks every active raycaster for the objects
	/// under the pointer (the UI's before the world's, as an overlay canvas is drawn over the
	/// world); the first one hit, or the nearest of its parents with a click handler, is the pressed
	/// object. A release over the same object clicks it.
	/// </summary>
	public class EventSystem : UIBehaviour
	{
		GameObject m_Pressed;

		void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				m_Pressed = ClickHandlerUnder(Input.mousePosition);
			}
			if (Input.GetMouseButtonUp(0))
			{
				GameObject pressed = m_Pressed;
				m_Pressed = null;
				if (pressed != null && pressed == ClickHandlerUnder(Input.mousePosition))
				{
					var eventData = new PointerEventData(this) { position = Input.mousePosition };
					foreach (IPointerClickHandler handler in pressed.GetComponents<IPointerClickHandler>())
					{
						handler.OnPointerClick(eventData);
					}
				}
			}
		}

		GameObject ClickHandlerUnder(Vector2 position)
		{
			var eventData = new PointerEventData(this) { position = position };
			var hits = new List<RaycastResult>();
			foreach (BaseRaycaster raycaster in FindObjectsOfType<BaseRaycaster>().OrderBy(r => r is PhysicsRaycaster))
			{
				raycaster.Raycast(eventData, hits);
			}
			if (hits.Count == 0)
			{
				return null;
			}
			for (Transform t = hits[0].gameObject.transform; t != null; t = t.parent)
			{
				if (t.GetComponent<IPointerClickHandler>() != null)
				{
					return t.gameObject;
				}
			}
			return null;
		}
	}
}
