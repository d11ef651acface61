/*
 * Checks a fresh save's start, where the HUD shows 300 coins with no errors. It also checks that a
 * level marked started but left unfinished at quit is charged on the next start: one heart less,
 * one fail more, the started flag cleared and the HUD's heart count updated.
 */
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;

public class StartTests
{
	static UIGameWindow GameUI => MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

	[Fact]
	public void BootsToTheZooWithTheCoinsOnTheHud()
	{
		Game.Start(Game.NewSaveFolder());
		Assert.Equal("300", GameUI.currencyController.GetCurrencyItem(SoftCurrencyType.Coins).text.text);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void ALevelLeftUnfinishedCostsAHeartAndCountsAFailAtTheNextStart()
	{
		string save = Game.NewSaveFolder();
		Game.Start(save);
		GameController game = MonoSingleton<GameController>.Instance;
		int hearts = game.GetHearts();
		int fails = game.GetMatch3Fails();
		game.Match3LevelStarted(true);
		Application.Quit();

		Game.Start(save);
		game = MonoSingleton<GameController>.Instance;
		Assert.Equal(hearts - 1, game.GetHearts());
		Assert.Equal(fails + 1, game.GetMatch3Fails());
		Assert.False(game.IsMatch3LevelWasStarted());
		Assert.Equal((hearts - 1).ToString(), GameUI.heartsCountTextElement.text);
	}
}
