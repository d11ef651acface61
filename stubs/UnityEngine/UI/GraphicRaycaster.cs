// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster: finds the raycast-target graphics of its canvas under a screen point.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// The canvas draws over the screen (Unity's Screen Space - Overlay): a graphic's world
	/// coordinates are screen pixels. A graphic is hit when it is active and enabled, a raycast
	/// target, and the point lies inside its rect's world corners. Hits come topmost first: later
	/// in the hierarchy is drawn later, so on top.
	/// </summary>
	public class GraphicRaycaster : BaseRaycaster
	{
		protected GraphicRaycaster()
		{
		}

		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Graphic[] graphics = GetComponentsInChildren<Graphic>();
			var hits = new List<RaycastResult>();
			var corners = new Vector3[4];
			for (int depth = 0; depth < graphics.Length; depth++)
			{
				Graphic graphic = graphics[depth];
				if (!graphic.raycastTarget || !graphic.isActiveAndEnabled)
				{
					continue;
				}
				graphic.rectTransform.GetWorldCorners(corners);
				if (!Contains(corners, eventData.position))
				{
					continue;
				}
				hits.Add(new RaycastResult
				{
					gameObject = graphic.gameObject,
					module = this,
					depth = depth,
					screenPosition = eventData.position
				});
			}
			hits.Reverse();
			resultAppendList.AddRange(hits);
		}

		/// <summary>Whether the point is inside the quad (corners in order), on the same side of each edge.</summary>
		static bool Contains(Vector3[] corners, Vector2 point)
		{
			bool? sign = null;
			for (int i = 0; i < 4; i++)
			{
				Vector2 a = corners[i];
				Vector2 b = corners[(i + 1) % 4];
				float cross = (b.x - a.x) * (point.y - a.y) - (b.y - a.y) * (point.x - a.x);
				if (cross == 0f)
				{
					continue;
				}
				if (sign == null)
				{
					sign = cross > 0f;
				}
				else if (sign != cross > 0f)
				{
					return false;
				}
			}
			return sign != null;
		}
	}
}
