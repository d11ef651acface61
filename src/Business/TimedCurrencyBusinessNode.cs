/*
 * Asset-menu node that builds a TimedCurrencyBusiness from serialized income and time arrays plus
 * shared settings, calls its Init, and attaches the node's upgrades.
 */
using UnityEngine;

namespace Business
{
	[CreateAssetMenu(menuName = "Business/TimedCurrency")]
	public class TimedCurrencyBusinessNode : TimedBusinessNode
	{
		public SoftCurrencyType incomeCurrencyType;
		public int[] income;

		public override BusinessItem GetBuilding()
		{
			TimedCurrencyBusiness obj = new TimedCurrencyBusiness();
			obj.Init(businessName, income, time, maxLvl, price, buildType, state, currencyType, incomeCurrencyType, type);
			obj.upgrades = upgrades;
			return obj;
		}
	}
}
