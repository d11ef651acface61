/*
 * Opens the mail popup for the first queued mail in MailManager and then removes that mail from
 * the queue. The popup window is looked up once and cached.
 */
using UnityEngine;
using Mails;

public class UIMailNotificationElement : MonoBehaviour
{
    private UIMailPopup mailPopup;
    public UIMailPopup MailPopup {
        get {
            if (!mailPopup)
                mailPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIMailPopup>("MailPopup");

            return mailPopup;
        }
    }

    public void OnGetMailButton()
    {
        // At least one queued mail is required, because index 0 is read directly.
        string mailID = MonoSingleton<MailManager>.Instance.mails[0];
        MailInfo info = ResourceManager.GetAllMails().GetMail(mailID);

        MailPopup.origin = info;
        MailPopup.OpenWindow();
        MonoSingleton<MailManager>.Instance.RemoveMail(mailID);
    }
}
