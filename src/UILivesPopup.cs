using TMPro;
using UnityEngine;

/// <summary>
/// Shown from the hearts counter when no heart is missing: either the hearts are full, or
/// infinite lives run, with their time left.
/// </summary>
public class UILivesPopup : UIPopupWindow
{
    public GameObject fullLivesBlock;
    public GameObject infiniteLivesBlock;
    public TMP_Text infiniteLivesTimerTextElement;
    public UIUpdater timerUpdater;

    public override void OpenWindow()
    {
        base.OpenWindow();
        bool infinite = GameController.Instance.IsInfiniteLives;
        fullLivesBlock.SetActive(!infinite);
        infiniteLivesBlock.SetActive(infinite);
        if (infinite)
        {
            timerUpdater.StartUpdater(UpdateTimer, 1f);
        }
    }

    public override void CloseWindow()
    {
        timerUpdater.StopUpdater();
        base.CloseWindow();
    }

    public void OnCloseButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }

    /// <summary>
    /// Sends lives to Facebook friends.
    /// </summary>
    public void OnSendLivesButtonClick()
    {
        OnCloseButtonClick();
        MonoSingleton<UIMainController>.Instance.GetWindow<UISendLivesPopup>("SendLivesPopup").OpenPopup();
    }

    private void UpdateTimer()
    {
        int seconds = Mathf.Max(0, GameController.Instance.GetInfinityLivesTimeLeft());
        infiniteLivesTimerTextElement.text = string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }
}
