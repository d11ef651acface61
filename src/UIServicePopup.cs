using System;
using TMPro;

/// <summary>
/// A message popup whose texts are given on opening, one for each of textElements in order; an
/// element without a text is hidden. The accept button reports Accepted, the close button Denied.
/// </summary>
public class UIServicePopup : UIPopupWindow
{
    public TMP_Text[] textElements;

    public void OpenPopup(Action<PopupCallbackParameters> callback, params string[] texts)
    {
        for (int i = 0; i < textElements.Length; i++)
        {
            string text = i < texts.Length ? texts[i] : null;
            textElements[i].gameObject.SetActive(text != null);
            textElements[i].text = text ?? string.Empty;
        }
        OpenPopup(callback, false);
    }

    public void OnAcceptButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }

    public void OnCloseButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Denied });
    }

    public override void TryCloseWindowByEscapeButton()
    {
        OnCloseButtonClick();
    }
}
