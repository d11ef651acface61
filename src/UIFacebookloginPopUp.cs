/*
 * Popup that offers a coin reward for logging in to Facebook and shows the reward amount from game
 * settings. When it is opened through OpenWindowWithShowButton, closing it in any way fires the
 * Facebook reminder callback once.
 */
using UnityEngine;
using TMPro;

public class UIFacebookloginPopUp : UIBaseWindow
{
    [SerializeField] private TextMeshProUGUI _rewardMoneyLabel;
    private bool _needShowButton;

    public void OpenWindowWithShowButton()
    {
        _needShowButton = true;
        OpenWindow();
    }

    public override void OpenWindow()
	{
		base.OpenWindow();
        _rewardMoneyLabel.text = ResourceManager.GetGameSettings().facebook_login_reward_coins.ToString();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        ClickCloseButton();
    }

    public void FbLoginButtonAction()
    {
        FacebookActions.LoginToFbWithInternetChecking(FacebookActions.FbLoginRewardedType.RewardedCoins);
        CloseWindow();
    }

    public void ClickCloseButton()
    {
        // Dismissing without logging in clears the pending internal Facebook callback, while the
        // login path keeps it.
        FacebookActions.ClearInternalFbCallBack();
        CloseWindow();
    }

    public override void CloseWindow()
    {
        // Resetting the flag means a later plain OpenWindow won't fire the reminder.
        if (_needShowButton)
        {
            FacebookActions.CallFbReminderCb();
            _needShowButton = false;
        }
        base.CloseWindow();
    }
}
