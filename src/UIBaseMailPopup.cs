/*
 * Fills a mail popup from a Mail object and reports acceptance when the popup closes.
 * OpenMailPopup calls SetMail before OpenPopup, so the image, title, numbered body lines, button
 * label and coin cost are already filled when the window shows. CloseWindow clears the stored
 * mail, invokes any pending callback once with Accepted, drops it, and only then runs the base
 * close. Subclasses can override SetMail to fill extra elements.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIBaseMailPopup : UIPopupWindow
{
    public Image mailImage;

    public TMP_Text titleTextElement;
    public TMP_Text[] textElements;
    public TMP_Text buttonTextElement;

    public GameObject goCost;
    public TMP_Text costTextElement;

    protected Mail _mail;

    /// <summary>
    /// Any close path reports Accepted. Clearing _callback after invoking it keeps a second close
    /// from reporting again.
    /// </summary>
    public override void CloseWindow()
    {
        _mail = null;

        if (_callback != null)
        {
            _callback.Invoke(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
            _callback = null;
        }
        
        base.CloseWindow();
    }

    public void OpenMailPopup(Mail mail, Action<PopupCallbackParameters> callback)
    {
        SetMail(mail);

        OpenPopup(callback);
    }

    protected virtual void SetMail(Mail mail)
    {
        _mail = mail;

        if (mailImage != null)
        {
            mailImage.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "MailSprites", _mail.UISpriteName, "png");
        }

        if (titleTextElement != null)
        {
            titleTextElement.text = Language.Get(_mail.TitleTextKey, "Mails");
        }

        // Element i reads the key "<MailTextKey>.<i>". For example, key "welcome" with three
        // elements looks up welcome.0, welcome.1 and welcome.2. A missing key blanks its element,
        // so a mail with fewer lines than elements leaves the rest empty.
        for (int i = 0; i < textElements.Length; i++)
        {
            string textKey = string.Format("{0}.{1}",_mail.MailTextKey, i);

            if (Language.Has(textKey,"Mails"))
            {
                string text = Language.Get(textKey,"Mails");
                textElements[i].text = TextUtils.ReplaceDialogueTextByUserInput(text);
            } else {
                textElements[i].text = string.Empty;
            }
        }

        if (buttonTextElement != null)
        {
            buttonTextElement.text = Language.Get(_mail.ButtonTextKey,"Mails");
        }

        if (goCost != null)
        {
            // Only the first coin reward is shown. With no coin reward, both the cost object and
            // its text are hidden. costTextElement must be assigned whenever goCost is.
            var coins = _mail.Rewards.FirstOrDefault(x => x is CoinsMailReward) as CoinsMailReward;

            if (coins != null)
            {
                goCost.SetActive(true);
                costTextElement.gameObject.SetActive(true);             
                costTextElement.text = coins.Coins.ToString();
            } else {
                
                goCost.SetActive(false);
                costTextElement.gameObject.SetActive(false);                  
            }
        }
    }
}
