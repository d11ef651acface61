using System;
using UnityEngine;

/// <summary>
/// Tells the player that something needs a connection. Opened for the shop, it retries the
/// payment system and closes as Accepted once that is ready; the missing-days tooltip only
/// informs. The close button reports Denied.
/// </summary>
public class UILostConnectionPopup : UIPopupWindow
{
    /// <summary>
    /// Seconds between two attempts to start the payment system.
    /// </summary>
    private const float RETRY_INTERVAL = 5f;

    public GameObject iapBlock;
    public GameObject missingForNDaysBlock;

    private bool m_WaitForIAP;

    private float m_NextRetry;

    public void OpenPopupWaitForIAPInitialized(Action<PopupCallbackParameters> callback)
    {
        m_WaitForIAP = true;
        m_NextRetry = Time.unscaledTime + RETRY_INTERVAL;
        iapBlock.SetActive(true);
        missingForNDaysBlock.SetActive(false);
        OpenPopup(callback, false);
    }

    public void OpenPopupMissingForNDaysTooltip(Action<PopupCallbackParameters> callback)
    {
        m_WaitForIAP = false;
        iapBlock.SetActive(false);
        missingForNDaysBlock.SetActive(true);
        OpenPopup(callback, false);
    }

    public void OnCloseButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Denied });
    }

    public override void TryCloseWindowByEscapeButton()
    {
        OnCloseButtonClick();
    }

    public override void CloseWindow()
    {
        m_WaitForIAP = false;
        base.CloseWindow();
    }

    private void Update()
    {
        if (!m_WaitForIAP || Time.unscaledTime < m_NextRetry)
        {
            return;
        }
        m_NextRetry = Time.unscaledTime + RETRY_INTERVAL;
        if (MonoSingleton<IapController>.Instance.TryInitializePaymentSystem())
        {
            CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
        }
    }
}
