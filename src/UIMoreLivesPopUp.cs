using TMPro;
using UnityEngine;

/// <summary>
/// Offered when hearts run short: refills the missing hearts for coins, or shows the time to the
/// next heart. A refill reports Accepted; closing reports Denied. Without enough coins the bank
/// opens.
/// </summary>
public class UIMoreLivesPopUp : UIPopupWindow
{
    public TMP_Text priceTextElement;
    public TMP_Text timerTextElement;
    public UIUpdater timerUpdater;

    [Header("Analytics")]
    [Constants("BuyIapSourceTypes")]
    public IntConstant buySourceTypeId;
    [Constants("BuyIapSources")]
    public IntConstant buySourceId;

    /// <summary>
    /// oneHeartPrice for each heart missing to the maximum.
    /// </summary>
    private int RefillPrice
    {
        get
        {
            GameSettings settings = ResourceManager.GetGameSettings();
            return Mathf.Max(0, settings.maxHearts - GameController.Instance.GetHearts()) * settings.oneHeartPrice;
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        priceTextElement.text = RefillPrice.ToString();
        timerUpdater.StartUpdater(UpdateTimer, 1f);
    }

    public override void CloseWindow()
    {
        timerUpdater.StopUpdater();
        base.CloseWindow();
    }

    public void OnBuyButtonClick()
    {
        if (GameController.Instance.TrySpendCoins(RefillPrice))
        {
            GameController.Instance.RefillHearts();
            CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
        }
        else
        {
            UIBankPopup bankPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
            bankPopup.OpenPopup(buySourceTypeId, buySourceId, x => { }, false);
        }
    }

    public void OnCloseButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Denied });
    }

    /// <summary>
    /// Asks Facebook friends for lives instead.
    /// </summary>
    public void OnAskFriendsButtonClick()
    {
        OnCloseButtonClick();
        MonoSingleton<UIMainController>.Instance.GetWindow<UIAskLivesPopup>("AskLivesPopup").OpenPopup();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        OnCloseButtonClick();
    }

    private void UpdateTimer()
    {
        priceTextElement.text = RefillPrice.ToString();
        int seconds = Mathf.Max(0, GameController.Instance.GetHeartRecoveryTimeLeft());
        timerTextElement.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
