/// <summary>
/// Thanks the player after a purchase; the button closes it as Accepted.
/// </summary>
public class UIThanksForPurchasePopup : UIPopupWindow
{
    public void OnOkButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }
}
