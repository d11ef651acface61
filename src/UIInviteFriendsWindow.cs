/*
 * A window whose invite button tries to open Facebook friend invites and then closes; the other
 * button simply closes.
 */
using UnityEngine;
using Facebook.Unity;

public class UIInviteFriendsWindow : UIBaseWindow
{
    public void InviteFriendsButtonAction()
    {
        FacebookActions.TryOpenInviteFriends();
        CloseWindow();
    }

    public void ButtonCloseAction()
    {
        CloseWindow();
    }
}
