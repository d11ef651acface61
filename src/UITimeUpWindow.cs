/*
 * A time-up popup for a match-3 level that shows task progress and a coin-priced rescue deal from
 * GameSettings.failDeals, picked by fail number. The deal lists bonus time and booster icons;
 * buying applies them to the running level logic as an ExtraBundle. Closing ends the session,
 * takes a heart, and either offers a retry or leaves the level. SetData must run first, since
 * ButtonPlayAction reads the deal it stored.
 */
using System.Collections.Generic;
using System.Linq;
using Match3Engine;
using TMPro;
using UnityEngine;

public class UITimeUpWindow : UIPopupWindow
{
    public Transform TaskItemsContainer;
    public Transform BoostersContainer;
    public TMP_Text CoinsCount;
    public TMP_Text MovesInBonusCount;
    public GameObject Plus;
    public GameObject TaskItemTemplate;
    public GameObject BoosterPrefab;
    public GameObject TimeupPrefab;

    public int evenItemRotation;
    public Sprite BombIcon;
    public Sprite DynamiteIcon;
    public Sprite WarheadsIcon;
    public Sprite LightningIcon;
    public Sprite HammerIcon;
    /// <summary>
    /// Set only in SetData and only when failDeals exists; ButtonPlayAction reads price and counts
    /// from it.
    /// </summary>
    private GameSettings.DealForFail _actualDeal;
    private Dictionary<BoosterType, int> _boostersData;

    [Constants("BuyIapSourceTypes")]
    [Header("Analytics")]
    public IntConstant buySourceTypeId;

    [Constants("BuyIapSources")]
    public IntConstant buySourceId;

    public override void OpenWindow()
    {
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        foreach(Transform item in TaskItemsContainer)
        {
            Destroy(item.gameObject);
        }
        // Reset to "0" because SetData writes the price only when it is positive, so a free deal
        // shows "0".
        CoinsCount.text = "0";
        base.CloseWindow();
    }

    public UITimeUpWindow SetData(List<CollectingTask> progress, int failNumber)
    {
        foreach(Transform i in TaskItemsContainer)
        {
            Destroy(i.gameObject);
        }
        foreach(var item in progress)
        {
            if(item.TargetId >= 0)
            {
                var go = Instantiate(TaskItemTemplate, TaskItemsContainer, false);
                go.GetComponent<UICollectTaskInfo>().SetIcon(item.TargetId);
                go.GetComponent<UICollectTaskInfo>().SetData(item.Collected, item.Need);
            }
        }

        GameSettings gameSettings = ResourceManager.GetGameSettings();
        if (gameSettings.failDeals != null)
        {
            // Here failNumber is used as the index directly. For example, with 3 deals, 0 gives
            // the first deal and 7 gives the last.
            failNumber = Mathf.Clamp(failNumber, 0, gameSettings.failDeals.Length - 1);
            _actualDeal = gameSettings.failDeals[failNumber];

            _boostersData = new Dictionary<BoosterType, int>();
            _boostersData.Add(BoosterType.Bomb, _actualDeal.BombsCount);
            _boostersData.Add(BoosterType.Dynamite, _actualDeal.DynamiteCount);
            _boostersData.Add(BoosterType.Hammer, _actualDeal.HammerCount);
            _boostersData.Add(BoosterType.Warhead, _actualDeal.WarheadsCount);
            _boostersData.Add(BoosterType.Lightning, _actualDeal.LightningCount);

            foreach (Transform i in BoostersContainer)
            {
                Destroy(i.gameObject);
            }
            // The plus sign stays hidden unless at least one booster with a positive count is
            // shown.
            Plus.SetActive(false);

            // When the deal adds no time, the bonus label keeps whatever text it already had.
            if (_actualDeal.time > 0)
            {
                MovesInBonusCount.text = "+" + string.Format(Language.Get("TimeUpWindow.Time", "Match3"), _actualDeal.time);
            }

            foreach (var b in _boostersData.Where(b => b.Value > 0))
            {
                GameObject go = Instantiate(BoosterPrefab, BoostersContainer, false);
                var ui = go.GetComponent<UIBoosterInFail>();
                // A count of 1 shows no number; a count of 3 shows "3".
                ui.Label.text = b.Value <= 1 ? string.Empty : b.Value.ToString();
                if (!Plus.activeSelf)
                {
                    Plus.SetActive(true);
                }
                switch (b.Key)
                {
                    case BoosterType.Bomb:
                        ui.Image.sprite = BombIcon;
                        break;
                    case BoosterType.Lightning:
                        ui.Image.sprite = LightningIcon;
                        break;
                    case BoosterType.Warhead:
                        ui.Image.sprite = WarheadsIcon;
                        break;
                    case BoosterType.Dynamite:
                        ui.Image.sprite = DynamiteIcon;
                        break;
                    case BoosterType.Hammer:
                        ui.Image.sprite = HammerIcon;
                        break;
                    default:
                        break;
                }
            }

            if (_actualDeal.price > 0)
            {
                CoinsCount.text = _actualDeal.price.ToString();
            }
        }
        return this;
    }

    public void ButtonPlayAction()
    {
        if (GameController.HasInstance)
        {
	        if (GameController.Instance.TrySpendCoins(_actualDeal.price))
	        {
		        ExtraBundle extraBundle = new ExtraBundle
		        {
			        TimeAdd = _actualDeal.time,
			        BombsCount = _actualDeal.BombsCount,
			        LightningCount = _actualDeal.LightningCount,
			        DynamiteCount = _actualDeal.DynamiteCount,
			        WarheadsCount = _actualDeal.WarheadsCount,
			        HammerCount = _actualDeal.HammerCount
		        };
		        // Every count, including zeros, goes to the level logic in one bundle.
		        SessionAssistant.logic.ApplyGoods(extraBundle);
		        
                CloseWindow(new PopupCallbackParameters {CallbackType = PopupCallbackType.Accepted});
            }
	        else
	        {
		        UIBankPopup bp =
			        UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
		        // When coins are short, the bank popup opens with an empty callback and the deal
		        // stays on screen.
		        bp.OpenPopup(buySourceTypeId, buySourceId, (PopupCallbackParameters x) => { }, false);
	        }
        }
    }

    public void ButtonCloseAction()
    {
        // Unlike the quit window, closing here ends the level directly, without raising the fail
        // count or asking the task logic.
        MonoSingleton<Match3AnalyiticsController>.Instance.EndMatch3(false, false);
        SessionAssistant.main.EndSession();
        GameController.Instance.TrySubstractHeart();
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Denied });
        if (GameController.Instance.GetHearts() >= 1)
        {
            var taglgw = UIMainController.Instance.GetWindow<UITryLevelAgainWindow>("TryLevelAgain");
            taglgw.OpenWindow();
        }
        else
        {
            GameController.Instance.QuitMatch3Level();
        }
    }
}
