/*
 * A new player's start is run until the mail button shows. Taking the mail then adds 100 coins,
 * closes the popup and hides the button, with no errors logged.
 */
using UnityEngine;
using Xunit;

public class MailTests
{
	[Fact]
	public void TheArrivalsMailShowsItsBadgeAndItsRewardIsTaken()
	{
		Game.Start(Game.NewSaveFolder());
		Assert.True(Player.RunUntil(() => Game.IsActive("MailButton"), 1000), "no mail arrived");
		GameController game = MonoSingleton<GameController>.Instance;
		int coins = game.GetCoins();
		Game.Click("MailButton");
		Assert.True(Game.Window("MailPopup").IsWindowVisible());
		Game.Click("TakeMailButton");
		Assert.Equal(coins + 100, game.GetCoins());
		Assert.True(Player.RunUntil(() => Game.Window("MailPopup").IsWindowCompletelyClosed(), 60), "the mail popup stayed open");
		Assert.False(Game.IsActive("MailButton"));
		Assert.Empty(Game.Errors);
	}
}
