using TMPro;
using UnityEngine;

/// <summary>
/// The notification badges of the game window: lives inbox, mail and sale. The mail element shows
/// while mails wait, with their count.
/// </summary>
public class UINotificationsPanel : MonoBehaviour
{
    public UIHeartsNotificationElement heartsNotificationElement;
    public UINotificationContainer saleNotificationContainer;
    public UIMailNotificationElement mailNotificationElement;
    public TMP_Text mailCountTextElement;

    public void UpdateHeartsNotifications(int count)
    {
        heartsNotificationElement.UpdateElement(count);
    }

    private void OnEnable()
    {
        MonoSingleton<MailManager>.Instance.MailsChanged += OnMailsChanged;
        OnMailsChanged(null);
    }

    private void OnDisable()
    {
        if (MonoSingleton<MailManager>.HasInstance)
        {
            MonoSingleton<MailManager>.Instance.MailsChanged -= OnMailsChanged;
        }
    }

    private void OnMailsChanged(MailEventArgs args)
    {
        int count = MonoSingleton<MailManager>.Instance.mails.Count;
        mailNotificationElement.gameObject.SetActive(count > 0);
        mailCountTextElement.text = count.ToString();
    }
}
