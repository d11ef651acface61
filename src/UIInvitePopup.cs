/*
 * Popup whose Invite action opens the invite-friends dialog and then closes itself.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class UIInvitePopup : UIPopupWindow 
{
	public override void OpenWindow()
	{
		base.OpenWindow();
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
	}

	public void Invite()
	{
		FacebookActions.TryOpenInviteFriends();
		CloseWindow();
	}
}
