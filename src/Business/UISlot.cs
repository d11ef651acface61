/*
 * One row of the business store, holding references to the row's texts, buttons and upgrade
 * widgets plus the BusinessItem it shows. BusinessStore calls UpdateSlotInfo on every store
 * refresh, and that method picks the visible buttons from the item's state. Update runs every
 * frame to show a countdown or daily availability for built items. Button handlers forward either
 * to BusinessStore.Instance or to the item itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Business
{
	public class UISlot : MonoBehaviour
	{
		public TMP_Text price;

		public TMP_Text title;

		public TMP_Text description;

		public TMP_Text incomeBtnText;

		/// <summary>
		/// Status line written every frame by Update for built items and cleared by UpdateSlotInfo.
		/// </summary>
		public TextMeshProUGUI accessInforamtion;

		public Button buyBtn;

		public GameObject buyBtnObj;

		public Button moveBtn;

		public GameObject moveBtnObj;

		public Button incomeBtn;

		public GameObject incomeBtnObj;

		public Button reBuildBtn;

		public GameObject reBuildBtnObj;

		public GameObject coin;

		public Image icon;

		public Image typeIcon;

		public GameObject priceGO;

		public UIPrice upgradePrice;

		public GameObject playUpgradeButton;

		public GameObject buyUpgradeButton;

		public GameObject upgradeButton;

		public GameObject levelBlock;

		public UIProgressBar upgradeProgressBar;

		public TMP_Text upgradeProgressStatus;

		public TMP_Text levelText;

		/// <summary>
		/// Assigned by BusinessStore.InitSlots. Update returns early while it is null, but
		/// UpdateSlotInfo and the upgrade handlers read it directly.
		/// </summary>
		public BusinessItem item;

		private void Update()
		{
			// Only built items show a timer; rows in every other state are left as UpdateSlotInfo
			// set them.
			if (item == null || item.state != BusinessItem.State.Built)
			{
				return;
			}
			if (item is TimedBusinessItem)
			{
				TimedBusinessItem timedBusinessItem = (TimedBusinessItem)item;
				// Remaining seconds are the current level's time minus elapsed time; e.g. a
				// time[level] of 3600 with startTime 1000 seconds ago leaves 2600.
				int secondsLeft = timedBusinessItem.time[timedBusinessItem.level] - (DateTimeUtils.GetCurrentTime() - timedBusinessItem.startTime);
				if (secondsLeft > 0)
				{
					int hours = secondsLeft / 3600;
					int minutes = secondsLeft % 3600 / 60;
					int seconds = secondsLeft % 60;
					// Parts are not zero-padded, so 2600 seconds shows 0:43:20 and 3725 shows
					// 1:2:5.
					accessInforamtion.text = $"{hours}:{minutes}:{seconds}";
					// The activeInHierarchy checks avoid calling SetActive every frame when
					// nothing changes.
					if (incomeBtnObj.activeInHierarchy)
					{
						incomeBtnObj.SetActive(false);
					}
				}
				else if (item.Ready())
				{
					if (!incomeBtnObj.activeInHierarchy)
					{
						incomeBtnObj.SetActive(true);
						accessInforamtion.text = string.Empty;
					}
				}
				else
				{
					incomeBtnObj.SetActive(false);
				}
			}
			else if (item is DailyBusinessItem)
			{
				// Daily items show a fixed English message while not ready; the collect button is
				// left as UpdateSlotInfo set it.
				DailyBusinessItem dailyBusinessItem = (DailyBusinessItem)item;
				if (!dailyBusinessItem.Ready())
				{
					accessInforamtion.text = "Today is no longer available";
				}
				else
				{
					accessInforamtion.text = string.Empty;
				}
			}
		}

		public void Buy(BusinessItem item)
		{
			BusinessStore.Instance.Buy(item);
		}

		/// <summary>
		/// Only an Accepted callback moves the item; any other result leaves it in place.
		/// </summary>
		public void Move(BusinessItem item)
		{
			UIAskPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIAskPopup>("AskForMoveBusinessPopup");
			window.OpenPopup(delegate(PopupCallbackParameters callback)
			{
				if (callback.CallbackType == PopupCallbackType.Accepted)
				{
					BusinessStore.Instance.Move(item);
				}
			});
		}

		public void MakeAction(BusinessItem item)
		{
			BusinessStore.Instance.MakeAction(item);
		}

		public void ReBuild(BusinessItem item)
		{
			BusinessStore.Instance.ReBuild(item);
		}

		public void IncreaseProgressByPlay()
		{
			item.IncreaseProgressByPlay();
		}

		public void IncreaseProgressByBuy()
		{
			// Passes the price shown on upgradePrice, which UpdateSlotInfo set from the upgrade's
			// price list for the current progress step.
			item.IncreaseProgressByBuy(upgradePrice.price);
		}

		public void Upgrade()
		{
			item.Upgrade();
		}

		public void UpdateSlotInfo()
		{
			switch (item.state)
			{
			case BusinessItem.State.Locked:
				priceGO.SetActive(true);
				price.text = "Locked";
				accessInforamtion.text = string.Empty;
				moveBtnObj.SetActive(false);
				buyBtnObj.SetActive(false);
				reBuildBtnObj.SetActive(false);
				incomeBtnObj.SetActive(false);
				coin.SetActive(false);
				SetUpgradePanel(false);
				break;
			case BusinessItem.State.Available:
				priceGO.SetActive(true);
				price.text = item.price.ToString();
				accessInforamtion.text = string.Empty;
				moveBtnObj.SetActive(false);
				buyBtnObj.SetActive(true);
				reBuildBtnObj.SetActive(false);
				incomeBtnObj.SetActive(false);
				coin.SetActive(true);
				SetUpgradePanel(false);
				break;
			case BusinessItem.State.AvailableFree:
				priceGO.SetActive(false);
				accessInforamtion.text = string.Empty;
				moveBtnObj.SetActive(false);
				buyBtnObj.SetActive(false);
				reBuildBtnObj.SetActive(true);
				incomeBtnObj.SetActive(false);
				coin.SetActive(false);
				SetUpgradePanel(false);
				break;
			case BusinessItem.State.Built:
				priceGO.SetActive(false);
				accessInforamtion.text = string.Empty;
				moveBtnObj.SetActive(true);
				buyBtnObj.SetActive(false);
				reBuildBtnObj.SetActive(false);
				incomeBtnObj.SetActive(true);
				coin.SetActive(false);
				// Upgrade widgets appear only for items with more than one level.
				if (item.maxLvl > 1)
				{
					UpgradableItemWithConditions currentUpgradeItem = item.GetCurrentUpgradeItem();
					// With no current upgrade entry, or one that is not ready, only the level
					// badge shows. Level is zero-based, so level 0 displays 1.
					if (currentUpgradeItem == null || !currentUpgradeItem.IsReady())
					{
						SetUpgradePanel(false);
						levelBlock.SetActive(true);
						levelText.text = (item.level + 1).ToString();
					}
					else
					{
						int currentProgress = currentUpgradeItem.upgrade.currentProgress;
						// Below target, the play button shows and the upgrade button hides; at
						// target they swap. E.g. progress 3 of 5 shows play, and 5 of 5 shows
						// upgrade.
						bool upgradeInProgress = currentProgress < currentUpgradeItem.upgrade.progress;
						playUpgradeButton.SetActive(upgradeInProgress);
						// prices holds one entry per progress step. A step past the end of the
						// list, or a price value of -1, hides the buy button.
						if (currentProgress < currentUpgradeItem.prices.Count)
						{
							Price price = currentUpgradeItem.prices[currentProgress];
							if (price.value == -1 && price != null)
							{
								buyUpgradeButton.SetActive(false);
							}
							else
							{
								buyUpgradeButton.SetActive(true);
								upgradePrice.Refresh(price);
							}
						}
						else
						{
							buyUpgradeButton.SetActive(false);
						}
						upgradeButton.SetActive(!upgradeInProgress);
						upgradeProgressBar.gameObject.SetActive(true);
						upgradeProgressBar.SetData(currentUpgradeItem.upgrade.progress, currentUpgradeItem.upgrade.currentProgress, currentUpgradeItem.upgrade.currentProgress, false);
						// Reads current over target, e.g. 3 / 5.
						upgradeProgressStatus.text = $"{currentUpgradeItem.upgrade.currentProgress} / {currentUpgradeItem.upgrade.progress}";
						levelBlock.SetActive(true);
						levelText.text = (item.level + 1).ToString();
					}
				}
				else
				{
					SetUpgradePanel(false);
				}
				break;
			case BusinessItem.State.Gift:
				break;
			default:
				Debug.Log("Wrong Item State");
				break;
			}
			// Gift hides the whole row, while every other state makes sure the row is visible.
			if (item.state == BusinessItem.State.Gift)
			{
				base.gameObject.SetActive(false);
			}
			else if (!base.gameObject.activeInHierarchy)
			{
				base.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Turns all upgrade widgets, including the level badge, on or off together.
		/// </summary>
		private void SetUpgradePanel(bool state)
		{
			playUpgradeButton.SetActive(state);
			buyUpgradeButton.SetActive(state);
			upgradeButton.SetActive(state);
			upgradeProgressBar.gameObject.SetActive(state);
			levelBlock.SetActive(state);
		}
	}
}
