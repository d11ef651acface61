using System;
using Assets.Scripts.Core;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests
{
	[Fact]
	public void TheFacebookButtonsTakeTheNotLoggedInPath()
	{
		int logins = 0;
		Action<bool> onLogin = result => logins += result ? 100 : 1;
		FacebookActions.OnFbLogin += onLogin;
		try
		{
			// The start screen's Facebook button shows the backdrop until the login fails.
			string save = Game.NewSaveFolder();
			Game.Launch(save);
			Assert.True(Player.RunUntil(() => Game.IsActive("FacebookButton"), 300));
			Game.Click("FacebookButton");
			Assert.True(Player.RunUntil(() => logins == 1, 300), "no login was tried");
			Assert.False(Game.Window("BackForFb").gameObject.activeSelf);

			// Without a login no friend is found to ask: nobody can be asked, and closing turns to an
			// invite, which tries to log in.
			Game.Start(save);
			Game.Window("GetMoreLives").OpenWindow();
			Game.Click("AskFriendsButton");
			Assert.True(Game.Window("AskLivesPopup").IsWindowVisible());
			Game.Click("CheckAllButton");
			Assert.False(GameObject.Find("AskLivesButton").GetComponent<Button>().IsInteractable());
			Game.Click("CloseAskLivesButton");
			Assert.True(Player.RunUntil(() => logins == 2, 300), "the ask did not turn to an invite");

			// Sending lives turns to the invite popup, whose button tries to log in.
			Player.Run(60);
			Game.Window("LivesPopup").OpenWindow();
			Game.Click("SendLivesToFriendsButton");
			Game.Click("CloseSendLivesButton");
			Assert.True(Player.RunUntil(() => Game.IsActive("InviteButton"), 60));
			Game.Click("InviteButton");
			Assert.True(Player.RunUntil(() => logins == 3, 300), "the invite did not try to log in");
			Assert.False(FB.IsLoggedIn);
			Assert.Empty(Game.Errors);
		}
		finally
		{
			FacebookActions.OnFbLogin -= onLogin;
		}
	}

	[Fact]
	public void TheLoginReminderShowsFromItsLevelAndNotAgainBeforeItsLevelsPass()
	{
		Game.Start(Game.NewSaveFolder());
		Assert.True(Player.RunUntil(() => !Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning, 1000), "the zoo's scene did not end");
		MonoSingleton<GameController>.Instance.SetMatch3Level(10);
		MonoSingleton<Tooltips.TooltipsController>.Instance.ShowTooltip();
		Assert.True(Game.Window("FacebookLoginPopUp").IsWindowVisible());
		Game.Click("FbLoginButton");
		Assert.True(Player.RunUntil(() => Game.Window("FacebookLoginPopUp").IsWindowCompletelyClosed(), 60));
		Assert.Equal(1, MonoSingleton<StorageController>.Instance.Progress.FacebookReminderAttemtsCount);

		// Three levels on (the push tooltip takes the first call) it waits.
		MonoSingleton<GameController>.Instance.SetMatch3Level(13);
		MonoSingleton<Tooltips.TooltipsController>.Instance.ShowTooltip();
		MonoSingleton<Tooltips.TooltipsController>.Instance.ShowTooltip();
		Assert.False(Game.Window("FacebookLoginPopUp").IsWindowVisible());
	}
}
