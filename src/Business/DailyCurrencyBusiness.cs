/*
 * A business that pays a fixed amount of a soft currency, income[level], when collected while
 * ready. Collecting credits the currency, reports the payout to two analytics controllers and
 * increments the counter inherited from DailyBusinessItem. Action and CloudAction both collect and
 * then run the base Action.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Business
{
	public class DailyCurrencyBusiness : DailyBusinessItem
	{
		public SoftCurrencyType incomeCurrencyType;
		/// <summary>
		/// Indexed by level, so it needs an entry for every reachable level; e.g. income {50, 80}
		/// pays 80 at level 1.
		/// </summary>
		public int[] income;

		public void Init(string name, int[] income, int maxLvl, int price, int maxCount, BusinessItem.BuildType buildType, BusinessItem.State state, SoftCurrencyType currencyType, SoftCurrencyType incomeCurrencyType, BusinessItem.Type type)
		{
			this.name = name;
			this.price = price;
			this.income = income;
			this.maxLvl = maxLvl;
			this.maxCount = maxCount;
			this.buildType = buildType;
			this.state = state;
			this.currencyType = currencyType;
			this.incomeCurrencyType = incomeCurrencyType;
			this.type = type;
			InitPrefab();
		}

		public override void Action()
		{
			GetIncome();
			base.Action();
		}

		public void GetIncome()
		{
			// When the item is not ready, the call does nothing and leaves counter and the cloud
			// flag unchanged.
			if (Ready())
			{
				activeCloud = false;
				MonoSingleton<GameController>.Instance.AddCurrency(income[level], incomeCurrencyType);
				KeyValuePair<int, string> productByCurrency = AnalyticsConstants.GetProductByCurrency(incomeCurrencyType);
				int key = productByCurrency.Key;
				string value = productByCurrency.Value;
				MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(key, value, 10, 8, income[level], 0, string.Empty, "Location", false, string.Empty);
				TrackCoinsData trackCoinsData = new TrackCoinsData("daily", "business");
				MonoSingleton<AnalyticsController>.Instance.TrackCoinsReceived(income[level], trackCoinsData);
				counter++;
			}
		}

		public override string GetCloudInfo()
		{
			if (Ready())
			{
				return income[level].ToString();
			}
			return Language.Get("AdsBanner.NotReady", "Business");
		}

		/// <summary>
		/// Unlike TimedCurrencyBusiness, this calls the base Action rather than the base
		/// CloudAction.
		/// </summary>
		public override void CloudAction()
		{
			GetIncome();
			base.Action();
		}
	}
}
