/*
 * Tests the player's helpers in a level (hammer, swap rocket, bought boosters and bought moves)
 * and the hammer tutorial. Each test starts a new save at a chosen match-3 level. Some go through
 * the zoo's level window with OpenLevelWindow and Play, while those that need no window enter
 * directly with Game.PlayLevel. Tap presses and releases the mouse over a slot, one frame each.
 * ShowsStep treats a tutorial step as shown only when its joined text, the active mask and a
 * single pointing hand all match.
 */
using System;
using System.Linq;
using Assets.Scripts.Core;
using Match3Engine;
using Match3Engine.FUE;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's helpers in a level and the level tutorials. Level 12 holds a swap rocket at (0, 3),
/// two bombs at (0, 5) and (1, 5), a bar of 5 energy, and is won by swapping (2, 0) with (3, 0);
/// winning it unlocks the hammer, whose tutorial runs on level 13.
/// </summary>
public class Match3HelpersTests
{
	/// <summary>
	/// Both properties fetch the live instances on each use, so they stay valid after
	/// Application.Quit and a new Game.Start.
	/// </summary>
	static GameController Controller => MonoSingleton<GameController>.Instance;

	/// <summary>
	/// The cast gives access to the window's root and mask.
	/// </summary>
	static UIMatch3FUEWindow Tutorial => (UIMatch3FUEWindow)Game.Window("Match3FUE");

	/// <summary>Starts a new player's run at the level; returns the save folder.</summary>
	static string StartAt(int level)
	{
		// The folder is returned so a test can quit and start it again to check what was saved.
		string save = Game.NewSaveFolder();
		Game.Start(save);
		Controller.SetMatch3Level(level);
		return save;
	}

	static void OpenLevelWindow()
	{
		// The button is clicked only after the zoo's cutscene actions stop, waiting up to 1000.
		Assert.True(Player.RunUntil(() => !Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning, 1000), "the zoo's scene did not end");
		Game.Click("Match3Button");
	}

	static void Play()
	{
		Game.Click("PlayButton");
		// A level counts as started only when the field exists, the field camera shows it and
		// input is unlocked; on failure the message lists the errors logged so far.
		Assert.True(Player.RunUntil(() => FieldAssistant.main && MonoSingleton<FieldCamera>.Instance.IsFieldShown && !ControlAssistant.IsInputLocked, 600),
			"the level did not start: " + string.Join("\n", Game.Errors));
	}

	static void Tap(int x, int y)
	{
		// The slot's world position is turned into a screen point, and the press and the release
		// each get their own frame so the game sees both states.
		Vector3 point = FieldCamera.WorldToScreenPoint(FieldAssistant.main.GetSlot(x, y).transform.position);
		Input.SetMouse(point, true);
		Player.Frame();
		Input.SetMouse(point, false);
		Player.Frame();
	}

	static string TutorialText()
	{
		// The texts of every TMP_Text under the root are joined with "|"; a step with one text
		// gives just that string, such as "FUE.Hammer".
		return string.Join("|", Tutorial.root.GetComponentsInChildren<TMP_Text>().Select(t => t.text));
	}

	static bool ShowsStep(string text)
	{
		// All three conditions must hold together, so a step whose text shows before its mask or
		// hand does not yet count.
		return TutorialText() == text && Tutorial.mask.gameObject.activeSelf && Tutorial.root.GetComponentsInChildren<AdditionalHandItem>().Length == 1;
	}

	[Fact]
	public void TheHammerTutorialShowsItsStepsInOrderEachWaitingForItsConditionAndIsSavedAsDone()
	{
		string save = StartAt(12);
		Game.PlayLevel();
		// This is level 12's winning swap.
		Game.Drag(2, 0, 3, 0);
		Assert.True(Player.RunUntil(() => Game.IsActive("continueButton"), 900), "level 12 was not won");
		Game.Click("continueButton");
		Assert.True(Player.RunUntil(() => Game.IsActive("OkButton"), 60), "the hammer's unlock was not shown");
		Game.Click("OkButton");
		// The unlock gives 3 hammers.
		Assert.Equal(3, Controller.GetBoosterCount(BoosterType.Hammer));

		// The next level's window offers the new hammer; taking it puts it in hand for the level.
		Assert.True(Player.RunUntil(() => Game.IsActive("Match3Button") && !FieldAssistant.main, 900), "the zoo did not come back");
		OpenLevelWindow();
		// Taking the hammer here selects it for the next level.
		Game.Click("UnlockBoosterButton");
		Assert.True(Controller.IsBoosterSelected(BoosterType.Hammer));
		Play();
		// What the way here logged (the zoo's queued settings popup finds no audio) is not the tutorial's.
		int errors = Game.Errors.Count;

		Assert.True(Player.RunUntil(() => ShowsStep("FUE.Hammer"), 120), "the hammer step was not shown");
		Chip hammered = Game.ChipAt(4, 4);
		// (3, 3) is not the chip the step points at, so the tap breaks nothing and the stock stays
		// at 3.
		Tap(3, 3);
		Player.Run(60);
		Assert.True(Game.ChipAt(3, 3));
		Assert.Equal(3, Controller.GetBoosterCount(BoosterType.Hammer));
		// Hammering the chip the step points at, (4, 4), uses one hammer (3 down to 2) and moves
		// the tutorial on to the swap step.
		Tap(4, 4);
		Assert.True(Player.RunUntil(() => ShowsStep("FUE.Swap"), 180), "the swap step did not follow");
		Assert.False(hammered);
		Assert.Equal(2, Controller.GetBoosterCount(BoosterType.Hammer));

		// This swap is not the guided one, so no move is spent (still 20) and the text stays on
		// the swap step.
		Game.Drag(3, 1, 3, 2);
		Player.Run(60);
		Assert.Equal(20, SessionAssistant.MovesCount);
		Assert.Equal("FUE.Swap", TutorialText());
		// The guided swap costs one move, 20 down to 19, and leads to the moves step.
		Game.Drag(2, 1, 2, 2);
		Assert.True(Player.RunUntil(() => TutorialText() == "FUE.Moves" && Tutorial.mask.gameObject.activeSelf, 180), "the moves step did not follow");
		Assert.Equal(19, SessionAssistant.MovesCount);

		Player.Run(60);
		// The tutorial is not yet recorded as done while the moves step waits for a tap.
		Assert.False(MonoSingleton<StorageController>.Instance.data.fueData.IsFueCompleted("FUE_Hammer"));
		// Any tap on the board ends the moves step, and the tutorial is then recorded as
		// completed.
		Tap(0, 0);
		Assert.True(Player.RunUntil(() => MonoSingleton<StorageController>.Instance.data.fueData.IsFueCompleted("FUE_Hammer"), 60), "the tutorial did not end");
		Assert.False(Tutorial.mask.gameObject.activeSelf);
		Assert.Equal(errors, Game.Errors.Count);
		Application.Quit();

		// Starting the same folder again shows that the completion was saved.
		Game.Start(save);
		Assert.True(MonoSingleton<StorageController>.Instance.data.fueData.IsFueCompleted("FUE_Hammer"));
	}

	[Fact]
	public void TheHammerBreaksTheChipItIsUsedOnAndIsTakenFromTheStock()
	{
		StartAt(13);
		// Marking the tutorial done before the level makes the level skip it.
		MonoSingleton<StorageController>.Instance.data.fueData.SaveFue("FUE_Hammer");
		Controller.AddBooster(BoosterType.Hammer, 2);
		Game.PlayLevel();
		Game.Settle();
		// The tutorial done is skipped.
		Assert.False(Tutorial.IsWindowVisible());
		// Every slot's collider stays enabled, so no tutorial mask blocks the board.
		Assert.All(FieldAssistant.main.allSlots, s => Assert.True(s.Collider.enabled));
		Chip chip = Game.ChipAt(3, 3);

		Assert.True(MonoSingleton<HUDController>.Instance.BoosterPanelTrans.isElementShown);
		Game.Click("HammerButton");
		Tap(3, 3);
		Player.Run(60);
		Assert.False(chip);
		// The hammer stock goes from 2 to 1, the hammer is deselected and no move is spent.
		Assert.Equal(1, Controller.GetBoosterCount(BoosterType.Hammer));
		Assert.False(Controller.IsBoosterSelected(BoosterType.Hammer));
		Assert.Equal(20, SessionAssistant.MovesCount);
		Game.Settle();
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void TheSwapRocketFiresAlongItsRowWhenSwapped()
	{
		StartAt(12);
		Game.PlayLevel();
		Game.Settle();
		Chip rocket = Game.ChipAt(0, 3);
		// These are the five chips to the rocket's right in row 3, from x = 1 to x = 5.
		Chip[] row = Enumerable.Range(1, 5).Select(x => Game.ChipAt(x, 3)).ToArray();
		Chip below = Game.ChipAt(1, 2);

		Game.Drag(0, 3, 1, 3);
		Assert.True(Player.RunUntil(() => !rocket, 120), "the rocket did not fire");
		// The whole row is cleared while the chip below it survives, and the swap costs one move,
		// 20 down to 19.
		Assert.All(row, c => Assert.False(c));
		Assert.True(below);
		Assert.Equal(19, SessionAssistant.MovesCount);
		Game.Settle();
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void ABoosterBoughtBeforeALevelIsPaidInCoinsAndPlacedOnTheBoardAtStart()
	{
		StartAt(12);
		OpenLevelWindow();
		int coins = Controller.GetCoins();
		Game.Click("TwoBombsButton");
		Assert.True(Game.Window("BuyBooster").IsWindowVisible());
		Assert.Equal("Two Bombs", ((UIBuyBoosterWindow)Game.Window("BuyBooster")).boosterName.text);
		Game.Click("BuyBoosterButton");
		// The pack costs 300 coins and leaves 3 bombs in stock, already selected.
		Assert.Equal(coins - 300, Controller.GetCoins());
		Assert.Equal(3, Controller.GetBoosterCount(BoosterType.TwoBombs));
		Assert.True(Controller.IsBoosterSelected(BoosterType.TwoBombs));

		Play();
		Game.Settle();
		// The level's own two bombs plus the two placed at start make 4; one pack use takes the
		// stock from 3 to 2.
		Assert.Equal(2 + 2, FieldAssistant.main.allChips.Count(c => c is Bomb));
		Assert.Equal(2, Controller.GetBoosterCount(BoosterType.TwoBombs));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void BuyingMovesWhenTheyRunOutAddsTheMovesAndTakesThePrice()
	{
		Game.Start(Game.NewSaveFolder());
		Controller.SetMatch3Level(3);
		// 1000 coins are added so the price of the moves can be paid.
		Controller.AddCurrency(1000, SoftCurrencyType.Coins);
		int coins = Controller.GetCoins();
		Game.PlayLevel();
		// Level 3 has two moves, and these two drags use them up.
		Game.Drag(0, 4, 0, 3);
		Game.Settle();
		Game.Drag(3, 1, 3, 0);
		Assert.True(Player.RunUntil(() => Game.Window("OutOfMoves").IsWindowCompletelyOpen(), 300), "the out-of-moves window did not open");
		Assert.Equal("0", MonoSingleton<HUDController>.Instance.ProgressPanel.MovesCountLabel.text);
		Assert.False(SessionAssistant.logic.IsComplete);
		Assert.True(ControlAssistant.IsInputLocked);

		Game.Click("BuyMovesButton");
		// 900 coins pay for 5 more moves, and the level continues.
		Assert.Equal(coins - 900, Controller.GetCoins());
		Assert.Equal(5, SessionAssistant.MovesCount);
		Assert.True(Player.RunUntil(() => !ControlAssistant.IsInputLocked, 60), "the level did not go on");
		Assert.Equal("5", MonoSingleton<HUDController>.Instance.ProgressPanel.MovesCountLabel.text);
	}

	[Fact]
	public void TwoBombsInOneMoveShowTheChainAndTheirEnergyFillsTheBarWithARainbow()
	{
		StartAt(12);
		Game.PlayLevel();
		Game.Settle();

		// Two taps on the bomb at (0, 5) set it off, and its blast reaches the second bomb at (1,
		// 5), so both go off in one move.
		Tap(0, 5);
		Tap(0, 5);
		Assert.True(Player.RunUntil(() => UnityEngine.Object.FindObjectOfType<UIExplosionChainPopupTween>(), 60), "no chain was shown");
		// The chain popup shows the localized "BoomX2" text from the Match3 table.
		Assert.Equal(Language.Get("BoomX2", "Match3"), UnityEngine.Object.FindObjectOfType<UIExplosionChainPopupTween>().GetComponentInChildren<TMP_Text>().text);
		Game.Settle();
		// The energy from the two blasts fills the bar of 5, which puts a rainbow on the board.
		Assert.Contains(FieldAssistant.main.allChips, c => c.id == (int)ChipType.Rainbow);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void ABoosterIsLockedBelowItsLevel()
	{
		Game.Start(Game.NewSaveFolder());
		// Level 4 is below the Two Bombs unlock level, so clicking it opens no buy window and
		// selects nothing.
		Controller.SetMatch3Level(4);
		OpenLevelWindow();
		Game.Click("TwoBombsButton");
		Assert.False(Game.Window("BuyBooster").IsWindowVisible());
		Assert.False(Controller.IsBoosterSelected(BoosterType.TwoBombs));

		Play();
		Assert.False(MonoSingleton<HUDController>.Instance.BoosterPanelTrans.isElementShown);
		Assert.False(MonoSingleton<HUDController>.Instance.BoosterButton.interactable);
	}

	[Fact]
	public void ABoosterPackIsNotGivenWhenTheCoinsAreShort()
	{
		Game.Start(Game.NewSaveFolder());
		// A new save starts with 300 coins, which is not enough, so the purchase fails and neither
		// the stock nor the coins change.
		Assert.Equal(300, Controller.GetCoins());
		Assert.False(Controller.TryBuy3Boosters(BoosterType.Hammer));
		Assert.Equal(0, Controller.GetBoosterCount(BoosterType.Hammer));
		Assert.Equal(300, Controller.GetCoins());
	}
}
