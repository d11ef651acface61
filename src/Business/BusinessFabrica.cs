/*
 * Maps a BusinessType value to a new business item of the matching class. Each private helper only
 * calls a parameterless constructor, and none of them calls Init the way the node GetBuilding
 * methods do.
 */
namespace Business
{
	public class BusinessFabrica
	{
		public enum BusinessType
		{
			TimedAction = 0,
			TimedCurrency = 1,
			DailyAction = 2,
			DailyCurrency = 3,
			AdsTimedAction = 4
		}

		/// <summary>
		/// Returns a new instance on every call. A value outside the five enum members reaches the
		/// default branch and yields null.
		/// </summary>
		public BusinessItem GetBusinessItem(BusinessType type)
		{
			switch (type)
			{
			case BusinessType.DailyAction:
				return GetNewDailyActionItem();
			case BusinessType.DailyCurrency:
				return GetNewDailyCurrencyItem();
			case BusinessType.TimedAction:
				return GetNewTimedActionItem();
			case BusinessType.TimedCurrency:
				return GetNewTimedCurrecyItem();
			case BusinessType.AdsTimedAction:
				return GetNewAdsTimedActionBusiness();
			default:
				return null;
			}
		}

		private TimedActionBusiness GetNewTimedActionItem()
		{
			return new TimedActionBusiness();
		}

		private TimedCurrencyBusiness GetNewTimedCurrecyItem()
		{
			return new TimedCurrencyBusiness();
		}

		private DailyActionBusiness GetNewDailyActionItem()
		{
			return new DailyActionBusiness();
		}

		private DailyCurrencyBusiness GetNewDailyCurrencyItem()
		{
			return new DailyCurrencyBusiness();
		}

		private AdsTimedActionBusiness GetNewAdsTimedActionBusiness()
		{
			return new AdsTimedActionBusiness();
		}
	}
}
