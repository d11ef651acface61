/*
 * Update prompt with two modes chosen by updateType. OpenWindow reads updateType, so it has to be
 * set before the window opens. Soft mode shows the skip button with the regular text, and hard
 * mode shows the exit button with the critical text. The update button opens a fixed store page,
 * exit quits the app, and skip closes the popup with an Accepted callback.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class UIUpdatePopup : UIPopupWindow
{
    public TMP_Text updateText;

    public Button skipButton;
    public Button exitButton;

    public UpdateType updateType;

    public override void OpenWindow()
    {
        base.OpenWindow();

        switch (updateType)
        {
            case UpdateType.SoftUpdate:
                skipButton.gameObject.SetActive(true);
                exitButton.gameObject.SetActive(false);
                updateText.text = Language.Get("ForcedUpdatePopup.Text", "Common");
                break;
            case UpdateType.HardUpdate:
                skipButton.gameObject.SetActive(false);
                exitButton.gameObject.SetActive(true);
                updateText.text = Language.Get("ForcedUpdatePopup.CriticalText", "Common");
                break;
        }

    }

    public void UpdateButtonAction()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.braredex.zoo");
    }

    public void ExitButtonAction()
    {
        Application.Quit();
    }

    public void SkipButtonAction()
    {
        CloseWindow(new PopupCallbackParameters{CallbackType = PopupCallbackType.Accepted});
    }

    public enum UpdateType
    {
        SoftUpdate,
        HardUpdate
    }
}
