/*
 * Plays the shop, piggy bank and reward flows end to end with the same Game and Player helpers as
 * the cutscene tests. Each test starts from a new save folder, sets or plays a level, clicks
 * buttons by object name, and reads coins, hearts, moves or window state from the singleton
 * controllers. LizardGetsAway is the shared setup for the two lizard tests. The piggy bank test
 * turns purchase approval and deposit acceptance on only inside a try, whose finally turns
 * deposits off again, because that flag is reached through a static path and outlives the test.
 */
using System.Linq;
using Match3Engine;
using PiggyBank;
using UnityEngine;
using Xunit;

/// <summary>
/// The special offers of the game server stand-in's schedule, the piggy bank event, the lizard's
/// run-away window of level 14 (a lizard on the top row gets away on the first move), and the
/// reward popup (here with the out-of-moves pack of moves and a hammer, in a level).
/// </summary>
public class OffersTests
{
	static GameController Controller => MonoSingleton<GameController>.Instance;

	/// <summary>
	/// Looked up by name through UIMainController on every use.
	/// </summary>
	static UIGameWindow GameUI => MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

	[Fact]
	public void AScheduledOfferShowsInTheZooReachesBillingUnpaidAndItsPackIsInTheBank()
	{
		Game.Start(Game.NewSaveFolder());
		Controller.SetMatch3Level(2);
		// After level 2 is set, this refresh must show the offer popup at once, along with exactly
		// one sale notification in the game UI.
		Controller.SpecialOffers.UpdateSpecialOfferNotificationOnDefaultLocation();
		UIBaseWindow popup = Game.Window("SpecialOfferPopup");
		Assert.True(popup.IsWindowVisible());
		Assert.Equal(1, GameUI.notificationsPanel.saleNotificationContainer.transform.childCount);
		// The sale's timer is written again every second while the popup is open.
		TMPro.TMP_Text timer = popup.GetComponentsInChildren<TMPro.TMP_Text>().Single(t => t.name == "_timerTextElement");
		// The timer is blanked first, so a non-empty text after 40 frames can only come from a
		// rewrite while the popup is open.
		timer.text = string.Empty;
		Player.Run(40);
		Assert.NotEqual(string.Empty, timer.text);

		int coins = Controller.GetCoins();
		Game.Click("BuyButton");
		// Coins are unchanged after BuyButton: the purchase reaches billing, stays unpaid, and
		// grants nothing.
		Assert.Equal(coins, Controller.GetCoins());
		Game.Click("CloseButton");
		Player.Run(30);
		Assert.False(popup.IsWindowVisible());

		GameUI.OnCoinsButtonClick();
		Player.Run(30);
		UIBaseWindow pack = Game.Window("CoinsPackOfferPopup");
		Assert.True(pack.IsWindowVisible());
		// The coins pack opens as a child of BankPopup, which the coins button opened.
		Assert.Equal(Game.Window("BankPopup"), pack.ParentWindow);
		Assert.Equal("2.49 USD", pack.GetComponentsInChildren<TMPro.TMP_Text>().Single(t => t.name == "_newPriceTextElement").text);

		// The offers' packs show again at the bank's second opening.
		int packs = Game.Window("BankPopup").GetComponentsInChildren<UIBaseSpecialOfferPopup>().Length;
		Game.Click("CloseBankButton");
		Player.Run(30);
		GameUI.OnCoinsButtonClick();
		Player.Run(30);
		Assert.True(pack.IsWindowVisible(), "the coins pack did not show again");
		Assert.Equal(packs, Game.Window("BankPopup").GetComponentsInChildren<UIBaseSpecialOfferPopup>().Length);
	}

	[Fact]
	public void AWonLevelFillsThePiggyBankAndItsNotificationShowsTheBalance()
	{
		Game.Start(Game.NewSaveFolder());
		var piggyBank = (PiggyBankEventItem)Controller.EventController.GetByKey("PandaBank");
		Assert.Equal(0, piggyBank.Balance);
		int coins = Controller.GetCoins();
		Game.PlayLevel();
		Game.WinFirstBoard();
		Game.Click("continueButton");
		Assert.True(Player.RunUntil(() => Game.IsActive("PiggyBankNotification(Clone)"), 900), "the zoo did not come back");
		// The balance must equal exactly the coins the won level paid; a gain of 40 means a
		// balance of 40.
		Assert.Equal(Controller.GetCoins() - coins, piggyBank.Balance);
		// The notification text is compared with Balance.ToString(), so a balance of 40 must read
		// "40".
		Assert.True(Player.RunUntil(() => Object.FindObjectsOfType<UIPiggyBankNotification>().Any(x => x.coinsInfo.text == piggyBank.Balance.ToString()), 60), "the notification did not show the balance");
	}

	[Fact]
	public void ThePiggyBankPopupAsksBeforeBreakingABankNotFullAndPaysItsBalanceOutOnlyWhenPaid()
	{
		Game.Start(Game.NewSaveFolder());
		Assert.True(Player.RunUntil(() => !Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning, 1000), "the zoo's scene did not end");
		var piggyBank = (PiggyBankEventItem)Controller.EventController.GetByKey("PandaBank");
		// The balance is set straight to 100, so the payout below is known: coins + 100.
		piggyBank.Balance = 100;
		int coins = Controller.GetCoins();
		Game.Click("PiggyBankNotification(Clone)");
		Player.Run(30);
		Game.Click("PiggyBankBuyButton");
		Assert.True(Game.Window("PiggyBankConfirmPopup").IsWindowVisible());
		// Without a paid purchase, breaking the bank changes nothing: the coins and the 100
		// balance both stay.
		Game.Click("PiggyBankBreakButton");
		Assert.Equal(coins, Controller.GetCoins());
		Assert.Equal(100, piggyBank.Balance);

		// The piggy_bank_1 product is approved with a fixed receipt, and the server then accepts
		// deposits, so the second buy goes through.
		UnityEngine.Purchasing.StandardPurchasingModule.TestApprove("piggy_bank_1", "{\"json\":\"{}\",\"signature\":\"s\"}");
		GameServerStandIn.LocalGameServer.AcceptDeposits = true;
		try
		{
			Game.Click("PiggyBankBuyButton");
			Game.Click("PiggyBankBreakButton");
			// The payout is polled for because it arrives once the purchase completes, not on the
			// click itself.
			Assert.True(Player.RunUntil(() => Controller.GetCoins() == coins + 100, 100), "the piggy bank was not paid out");
			Assert.Equal(0, piggyBank.Balance);
		}
		finally
		{
			// Reset in finally, so a failed assertion cannot leave deposits accepted for the tests
			// that follow.
			GameServerStandIn.LocalGameServer.AcceptDeposits = false;
		}
	}

	/// <summary>
	/// Starts level 14 and makes the single drag from (2, 0) to (2, 1), then waits up to 600 frames
	/// for LizardRunAway and returns it. The test fails if the window never opens.
	/// </summary>
	static UIBaseWindow LizardGetsAway()
	{
		Game.Start(Game.NewSaveFolder());
		Controller.SetMatch3Level(14);
		Game.PlayLevel();
		Game.Drag(2, 0, 2, 1);
		UIBaseWindow window = Game.Window("LizardRunAway");
		Assert.True(Player.RunUntil(window.IsWindowVisible, 600), "the lizard window did not open");
		return window;
	}

	[Fact]
	public void TheLizardWindowPaysForItsDealOrOpensTheBankWhenTheCoinsAreShort()
	{
		UIBaseWindow window = LizardGetsAway();
		Lizard lizard = Object.FindObjectOfType<Lizard>();
		// The lizard's chip sits at slot y 5 while the window is open and must be back at y 2 once
		// the deal is paid.
		Assert.Equal(5, lizard.GetChip().parentSlot.slot.y);

		Game.Click("ReturnLizardsButton");
		Assert.True(Game.Window("BankPopup").IsWindowVisible());
		// With too few coins, the button opens the bank and takes nothing, so the coins stay at
		// 300.
		Assert.Equal(300, Controller.GetCoins());

		Game.Window("BankPopup").CloseWindow();
		// This makes 300 + 1000 = 1300 coins; the deal then leaves the 400 checked below, a cost
		// of 900.
		Controller.AddRewardCoins(1000);
		Game.Click("ReturnLizardsButton");
		Player.Run(30);
		Assert.False(window.IsWindowVisible());
		Assert.Equal(400, Controller.GetCoins());
		Assert.Equal(2, lizard.GetChip().parentSlot.slot.y);
	}

	[Fact]
	public void ClosingTheLizardWindowGivesTheLevelUpForAHeart()
	{
		var window = (UILizardRunAwayWindow)LizardGetsAway();
		// The deal's product count is kept so the second escape can be shown to offer the same
		// deal, not a doubled one.
		int products = window.BoostersContainer.childCount;
		int hearts = Controller.GetHearts();
		Game.Click("GiveUpButton");
		Player.Run(30);
		// Giving up costs exactly one heart and leads to TryLevelAgain.
		Assert.Equal(hearts - 1, Controller.GetHearts());
		Assert.True(Game.Window("TryLevelAgain").IsWindowVisible());

		// Played again, the lizard's second escape shows the deal once.
		Game.Click("PlayAgainButton");
		Assert.True(Player.RunUntil(() => Game.IsActive("PlayButton"), 600), "no tasks window");
		Game.Click("PlayButton");
		// Waits until the board exists, the field is shown and input is unlocked, so the drag
		// below is a real first move.
		Assert.True(Player.RunUntil(() => FieldAssistant.main && MonoSingleton<FieldCamera>.Instance.IsFieldShown && !ControlAssistant.IsInputLocked, 600), "the level did not start");
		Game.Drag(2, 0, 2, 1);
		Assert.True(Player.RunUntil(window.IsWindowVisible, 600), "the lizard window did not open again");
		Assert.Equal(products, window.BoostersContainer.childCount);
	}

	[Theory]
	[InlineData("RewardTakeButton")]
	[InlineData("AdvertisementGift")]
	public void TheRewardPopupGrantsItsPackWhenTakenOrWhenItsGiftIsOpened(string button)
	{
		Game.Start(Game.NewSaveFolder());
		Game.PlayLevel();
		var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardPopup>("RewardPopup");
		// Child pack 1 of OutOfMovesProducts is used; the test expects it to add 5 moves.
		popup.GiftsPack = Controller.ProductPackStorage.GetPack<Products.NestedProductsPackWithPrice>("OutOfMovesProducts").ChildPacks[1];
		bool granted = false;
		// granted turns true only for an Accepted callback; any other callback type leaves it
		// false.
		popup.OpenPopup(x => granted = x.CallbackType == PopupCallbackType.Accepted, false);
		// Moves are counted after OpenPopup but before the click, so the +5 comes from the grant
		// alone.
		int moves = SessionAssistant.MovesCount;
		Player.Run(30);
		Game.Click(button);
		Assert.True(Player.RunUntil(() => granted, 300), "the pack was not granted");
		Assert.Equal(moves + 5, SessionAssistant.MovesCount);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void TheRewardPopupsGiftWorksAgainAfterThePopupWasClosedWhileItOpened()
	{
		Game.Start(Game.NewSaveFolder());
		Game.PlayLevel();
		var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardPopup>("RewardPopup");
		var pack = Controller.ProductPackStorage.GetPack<Products.NestedProductsPackWithPrice>("OutOfMovesProducts").ChildPacks[1];
		popup.GiftsPack = pack;
		popup.OpenPopup(x => { }, false);
		Player.Run(30);
		// The gift is opened and the popup is taken in the same frame, before the gift can finish.
		// The second half then checks that the gift still works on the next opening.
		Game.Click("AdvertisementGift");
		Game.Click("RewardTakeButton");
		Assert.True(Player.RunUntil(popup.IsWindowCompletelyClosed, 300), "the popup stayed open");

		bool granted = false;
		// GiftsPack is assigned again before the second opening, just as before the first.
		popup.GiftsPack = pack;
		popup.OpenPopup(x => granted = x.CallbackType == PopupCallbackType.Accepted, false);
		Player.Run(30);
		Game.Click("AdvertisementGift");
		Assert.True(Player.RunUntil(() => granted, 300), "the gift did nothing");
	}
}
