/*
 * A business that pays income[level] of a soft currency once its timer for the current level has
 * elapsed. On payout it animates the on-screen counter up to the new balance, reports the payout
 * to analytics and restarts the timer. Action and CloudAction both try to collect first and then
 * defer to the TimedBusinessItem versions. When the item is not ready, collection is skipped and
 * only the base call runs.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Business
{
	public class TimedCurrencyBusiness : TimedBusinessItem
	{
		public SoftCurrencyType incomeCurrencyType;
		public int[] income;

		public void Init(string name, int[] income, int[] time, int maxLvl, int price, BusinessItem.BuildType buildType, BusinessItem.State state, SoftCurrencyType currencyType, SoftCurrencyType incomeCurrencyType, BusinessItem.Type type)
		{
			this.name = name;
			this.price = price;
			this.income = income;
			this.time = time;
			this.maxLvl = maxLvl;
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
			if (!Ready())
			{
				return;
			}
			UICurrencyController currencyController = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").currencyController;
			int old = MonoSingleton<GameController>.Instance.GetCurrency(incomeCurrencyType);
			int payout = income[level];
			// The tween length grows with the payout at 0.05 seconds per unit: a payout of 40
			// counts up over 2 seconds, and 200 over 10.
			float duration = (float)income[level] * 0.05f;
			UICurrencyItem currencyItem = currencyController.GetCurrencyItem(incomeCurrencyType);
			// The getter returns the balance captured before crediting, so the tween counts from
			// old to old + payout. It only updates the label; the real credit is the AddCurrency
			// call below.
			DOGetter<int> getter = delegate
			{
				return old;
			};
			DOSetter<int> setter = delegate(int x)
			{
				currencyItem.SetText(x.ToString());
			};
			int endValue = old + payout;
			float duration2 = duration;
			DOTween.To(getter, setter, endValue, duration2);
			MonoSingleton<GameController>.Instance.AddCurrency(payout, incomeCurrencyType);
			KeyValuePair<int, string> productByCurrency = AnalyticsConstants.GetProductByCurrency(incomeCurrencyType);
			int key = productByCurrency.Key;
			string value = productByCurrency.Value;
			MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(key, value, 10, 8, payout, 0, string.Empty, "Location", false, string.Empty);
			TrackCoinsData trackCoinsData = new TrackCoinsData("timed", "business");
			MonoSingleton<AnalyticsController>.Instance.TrackCoinsReceived(payout, trackCoinsData);
			// Resetting startTime restarts the countdown that UISlot.Update reads each frame.
			startTime = DateTimeUtils.GetCurrentTime();
			activeCloud = false;
		}

		public override string GetCloudInfo()
		{
			if (Ready())
			{
				return income[level].ToString();
			}
			return Language.Get("AdsBanner.NotReady", "Business");
		}

		public override void CloudAction()
		{
			GetIncome();
			base.CloudAction();
		}
	}
}
