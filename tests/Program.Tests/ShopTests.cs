/*
 * Tests the hearts refill and the bank by starting a new save in the zoo, waiting out its opening
 * scene and driving the UI with button clicks. The first test empties the hearts and spends 100
 * coins, then checks that the more-lives popup sends the player to the bank when coins are short
 * and refills when they suffice. The second buys a coins pack three times (unapproved, approved
 * with deposits accepted, and approved with a non-JSON receipt) and checks the coins after each.
 */
using GameServerStandIn;
using Match3Engine;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Hearts and the bank: the more-lives popup opened by the level's play button with no hearts,
/// and the bank's products bought through the billing stand-in.
/// </summary>
public class ShopTests
{
	static GameController Controller => MonoSingleton<GameController>.Instance;

	static UIGameWindow GameUI => MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

	static void StartInTheZoo()
	{
		Game.Start(Game.NewSaveFolder());
		Assert.True(Player.RunUntil(() => !Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning, 1000), "the zoo's scene did not end");
	}

	static bool Closes(string window)
	{
		return Player.RunUntil(Game.Window(window).IsWindowCompletelyClosed, 60);
	}

	[Fact]
	public void WithNoHeartsThePlayButtonOffersARefillForCoinsOrTheBank()
	{
		StartInTheZoo();
		// Five successful subtractions leave no hearts, as the check after the bank opens
		// confirms.
		for (int i = 0; i < 5; i++)
		{
			Assert.True(Controller.TrySubstractHeart());
		}
		Assert.True(Controller.TrySpendCoins(100));
		Game.Click("Match3Button");
		Game.Click("PlayButton");
		Assert.True(Game.Window("GetMoreLives").IsWindowVisible(), "the more-lives popup did not open");

		// 200 coins are short of the 300 that five hearts cost: the bank opens instead.
		Game.Click("BuyLivesButton");
		Assert.True(Game.Window("BankPopup").IsWindowVisible(), "the bank did not open");
		Assert.Equal(0, Controller.GetHearts());
		Game.Click("CloseBankButton");
		Assert.True(Closes("BankPopup"));

		// This brings the coins to exactly the refill price, so the refill leaves zero.
		Controller.AddRewardCoins(100);
		Game.Click("BuyLivesButton");
		Assert.Equal(5, Controller.GetHearts());
		Assert.Equal(0, Controller.GetCoins());
		Assert.True(Player.RunUntil(() => FieldAssistant.main, 600), "the level did not start after the refill");
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void ABankPurchaseIsRefusedUnpaidAndGrantedOnlyWhenTheTestApprovesIt()
	{
		StartInTheZoo();
		GameUI.OnCoinsButtonClick();
		Assert.True(Game.Window("BankPopup").IsWindowVisible(), "the bank did not open");
		int coins = Controller.GetCoins();

		// With no approval given, the purchase fails, and its waiting overlay must still close.
		Game.Click("BuyProductButton");
		Player.Run(30);
		Assert.Equal(coins, Controller.GetCoins());
		Assert.True(Closes("WaitBackground"));

		StandardPurchasingModule.TestApprove("coins_pack_1", "{\"json\":\"{}\",\"signature\":\"s\"}");
		// The flag lives on the server started once for all tests, so the finally block resets it
		// even if the wait fails.
		LocalGameServer.AcceptDeposits = true;
		try
		{
			Game.Click("BuyProductButton");
			Assert.True(Player.RunUntil(() => Controller.GetCoins() == coins + 500, 100), "the coins pack was not granted");
		}
		finally
		{
			LocalGameServer.AcceptDeposits = false;
		}

		// A receipt whose payload isn't JSON is invalid: nothing is sent or granted.
		StandardPurchasingModule.TestApprove("coins_pack_1", "not json");
		Game.Click("BuyProductButton");
		Player.Run(30);
		Assert.Equal(coins + 500, Controller.GetCoins());
		// The rejection shows up only as a logged error, which Game collects into Errors.
		Assert.Contains(Game.Errors, e => e.StartsWith("Purchase invalid"));
		Game.Click("CloseBankButton");
		Assert.True(Closes("BankPopup"));
	}
}
