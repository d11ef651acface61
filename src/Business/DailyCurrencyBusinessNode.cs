/*
 * Builds a DailyCurrencyBusiness from the node's serialized fields. Init sets up the prefab, and
 * the node's upgrades are then assigned to the new item.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Business
{
	[NodeGroup("Daily")]
	public class DailyCurrencyBusinessNode : DailyBusinessNode
	{
		public SoftCurrencyType incomeCurrencyType;
		public int[] income;

		public override BusinessItem GetBuilding()
		{
			DailyCurrencyBusiness obj = new DailyCurrencyBusiness();
			obj.Init(businessName, income, maxLvl, price, maxCount, buildType, state, currencyType, incomeCurrencyType, type);
			obj.upgrades = upgrades;
			return obj;
		}
	}
}
