/*
 * Closes the popup with a Denied or Accepted callback result, depending on which button handler is
 * invoked.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIAskPopup : UIPopupWindow
{
	public UIAskPopup()
	{
	}

	public void OnCloseButtonAction()
	{
		CloseWindow(new PopupCallbackParameters
		{
			CallbackType = PopupCallbackType.Denied
		});
	}

	public void OnContinueButtonAction()
	{
		CloseWindow(new PopupCallbackParameters
		{
			CallbackType = PopupCallbackType.Accepted
		});
	}
}
