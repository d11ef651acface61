/*
 * Gates a press-and-hold customise gesture on a placed business building. Presses are ignored when
 * no building is linked or build mode is already on, and a completed customise passes the
 * building's item to the build manager's move flow.
 */
using UnityEngine.EventSystems;

namespace Business
{
	internal class BusinessInteract : CustomizeInteract
	{
		public BusinessBuilding business;

		public override void OnPress(PointerEventData eventData, float pressDuration)
		{
			if (!(business == null) && !MonoSingleton<GameController>.Instance.BuildManager.buildMode)
			{
				base.OnPress(eventData, pressDuration);
			}
		}

		public override void StartCustomize()
		{
			MonoSingleton<GameController>.Instance.BuildManager.StartMove(business.item);
		}

		public override void OnBreakPress(PointerEventData eventData)
		{
			if (!(business == null))
			{
				base.OnBreakPress(eventData);
			}
		}
	}
}
