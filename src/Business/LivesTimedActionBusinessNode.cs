/*
 * Asset-menu node that builds a LivesTimedActionBusiness from the inherited timed fields,
 * including storeIcon, and attaches the node's upgrades.
 */
using UnityEngine;

namespace Business
{
	[CreateAssetMenu(menuName = "Business/LivesTimedAction")]
	public class LivesTimedActionBusinessNode : TimedActionBusinessNode
	{
		public override BusinessItem GetBuilding()
		{
			LivesTimedActionBusiness obj = new LivesTimedActionBusiness();
			obj.Init(businessName, time, maxLvl, price, buildType, state, currencyType, type, storeIcon);
			obj.upgrades = upgrades;
			return obj;
		}
	}
}
