using PiggyBank;
using TMPro;

/// <summary>
/// Asks whether to break a piggy bank that is not full yet. Its text is the running piggy bank's
/// confirmation; the buttons close it as accepted or denied.
/// </summary>
public class UIPiggyBankConfirmPopup : UIPopupWindow
{
    public TMP_Text descriptionText;

    public override void OpenWindow()
    {
        base.OpenWindow();
        PiggyBankEventItem piggyBank = FindPiggyBank();
        if (descriptionText != null && piggyBank != null)
        {
            descriptionText.text = piggyBank.GetConfirm();
        }
    }

    public void OnAcceptButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }

    public void OnDenyButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Denied });
    }

    /// <summary>
    /// The first available piggy bank event, or null.
    /// </summary>
    private static PiggyBankEventItem FindPiggyBank()
    {
        EventController eventController = MonoSingleton<GameController>.Instance.EventController;
        if (eventController == null)
        {
            return null;
        }
        foreach (var pair in eventController.Events)
        {
            var piggyBank = pair.Value as PiggyBankEventItem;
            if (piggyBank != null && piggyBank.IsAvailable())
            {
                return piggyBank;
            }
        }
        return null;
    }
}
