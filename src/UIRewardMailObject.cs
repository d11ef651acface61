using Mails;
using TMPro;

/// <summary>
/// The content of a reward mail: the reward's amount, and the take button that gives the reward
/// and closes the mail popup.
/// </summary>
public class UIRewardMailObject : UIMailObject
{
    public TMP_Text amountTextElement;

    public override void SetOrigin(MailInfo origin)
    {
        base.SetOrigin(origin);
        amountTextElement.text = ((RewardMailInfo)origin).amount.ToString();
    }

    public void OnTakeButtonClick()
    {
        ((RewardMailInfo)m_Origin).GetReward().ReceiveReward();
        GetComponentInParent<UIMailPopup>().CloseWindow();
    }
}
