/*
 * Tests core match-3 play: winning a level and saving the progress, clearing a line and refilling
 * the column, special chips from longer lines, swaps that go back, shuffling, the timer and
 * quitting a level. Each test starts a new save and a level, drags chips as a player would, then
 * waits with Player.RunUntil or Game.Settle for the board and windows to settle. Tests that check
 * persistence keep the save folder, quit and start the same folder again.
 */
using System.Collections.Generic;
using System.Linq;
using Match3Engine;
using Match3Level;
using UnityEngine;
using Xunit;

/// <summary>
/// Match-3 levels started from the zoo and played with drags on the board, as the player plays
/// them. The levels' boards: 1 is won by two swaps, 3 has two moves, 4 has a line of three, four
/// and five and a cross each one swap away, 5 is timed and starts without a move.
/// </summary>
public class Match3Tests
{
	/// <summary>
	/// Both properties fetch live instances on each use, so they stay valid after Application.Quit
	/// and a new Game.Start.
	/// </summary>
	static GameController Controller => MonoSingleton<GameController>.Instance;

	static UILevelProgressPanel Panel => MonoSingleton<HUDController>.Instance.ProgressPanel;

	static void StartLevel(int level)
	{
		Game.Start(Game.NewSaveFolder());
		Controller.SetMatch3Level(level);
		Game.PlayLevel();
	}

	static bool BackInTheZoo()
	{
		// The zoo counts as back only when the field is gone and the loading screen has fully
		// closed.
		return !FieldAssistant.main && Game.Window("SceneLoadingScreen").IsWindowCompletelyClosed();
	}

	[Fact]
	public void TheFirstLevelIsWonFromTheZooAndTheNextOneIsOpenAndSaved()
	{
		string save = Game.NewSaveFolder();
		Game.Start(save);
		int coins = Controller.GetCoins();
		Game.PlayLevel();
		UICollectTaskInfo task = Panel.GetSlot(0);
		Assert.Equal("5", Panel.MovesCountLabel.text);
		// The level starts with 5 moves and a goal of 6.
		Assert.Equal("6", task.Counter.text);

		Game.Drag(5, 4, 5, 3);
		Game.Settle();
		Assert.Equal("4", Panel.MovesCountLabel.text);
		// The first swap spends a move (5 to 4) and collects 3 of the 6 (6 to 3).
		Assert.Equal("3", task.Counter.text);

		Game.Drag(2, 1, 2, 0);
		UILevelCompleteWindow complete = MonoSingleton<UIMainController>.Instance.GetWindow<UILevelCompleteWindow>("LevelComplete");
		Assert.True(Player.RunUntil(complete.IsWindowCompletelyOpen, 900), "the level was not completed");
		// The three moves left were turned into bombs, and their blasts into coins.
		Assert.Equal("0", Panel.MovesCountLabel.text);
		// The second bonus item's text holds the coins from converting the moves, parsed as a
		// number.
		int converted = int.Parse(complete.bonusItems[1].text.text);
		Assert.True(converted > 0);

		Game.Click("continueButton");
		Assert.True(Player.RunUntil(BackInTheZoo, 600), "the zoo did not come back");
		// The final coins are the starting coins plus the 50-coin reward plus the converted coins.
		Assert.Equal(coins + 50 + converted, Controller.GetCoins());
		Assert.Equal("2", MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").levelMatch3TextElement.text);
		Assert.True(Game.IsActive("Match3Button"));
		Assert.Empty(Game.Errors);
		Application.Quit();

		Game.Start(save);
		// After a restart the saved level is 2 and the coins, both stored and shown, match.
		Assert.Equal(2, Controller.GetMatch3Level());
		Assert.Equal(coins + 50 + converted, Controller.GetCoins());
		Assert.Equal((coins + 50 + converted).ToString(), MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").currencyController.GetCurrencyItem(SoftCurrencyType.Coins).text.text);
	}

	[Fact]
	public void ALineOfThreeIsClearedAndTheChipsAboveFallAndNewOnesFillTheColumn()
	{
		StartLevel(4);
		// Moving (3, 3) into (4, 3) lines it up with (4, 4) and (4, 5) in column 4.
		Chip[] line = { Game.ChipAt(3, 3), Game.ChipAt(4, 4), Game.ChipAt(4, 5) };
		Chip swapped = Game.ChipAt(4, 3);
		Chip above = Game.ChipAt(4, 6);
		List<Chip> before = FieldAssistant.main.allChips.ToList();

		Game.Drag(3, 3, 4, 3);
		// The column counts as refilled only when all three line chips are gone and every slot
		// holds a chip that has stopped moving.
		Assert.True(Player.RunUntil(() => line.All(c => !c) && FieldAssistant.main.allSlots.All(s => s.GetChip() && !s.GetChip().move), 300),
			"the column was not refilled");
		Assert.Same(swapped, Game.ChipAt(3, 3));
		// The chip swapped out lands at (3, 3), and the chip at (4, 6) falls three slots to (4,
		// 3).
		Assert.Same(above, Game.ChipAt(4, 3));
		// The slots above it, (4, 4) to (4, 6), hold chips that were not on the board before.
		Assert.All(new[] { Game.ChipAt(4, 4), Game.ChipAt(4, 5), Game.ChipAt(4, 6) }, c => Assert.DoesNotContain(c, before));
		Assert.All(FieldAssistant.main.allChips, c => Assert.True(SimpleChip.IsColor(c.id)));
		// The swap costs one move, 10 down to 9.
		Assert.Equal(9, SessionAssistant.MovesCount);
	}

	[Theory]
	[InlineData(2, 1, 2, 0, 5, ChipType.Rainbow)]
	[InlineData(5, 3, 6, 3, 4, ChipType.BombR0)]
	[InlineData(3, 6, 2, 6, 5, ChipType.BombR1)]
	public void FiveInALineFourInALineAndACrossLeaveTheirSpecialChipWhereTheSwappedChipWent(int x1, int y1, int x2, int y2, int cleared, ChipType special)
	{
		StartLevel(4);
		List<Chip> before = FieldAssistant.main.allChips.ToList();

		Game.Drag(x1, y1, x2, y2);
		Assert.True(Player.RunUntil(() => Game.ChipAt(x2, y2) && Game.ChipAt(x2, y2).id == (int)special, 120), "no " + special + " was made");
		// A chip counts as cleared when it is destroyed or has left its slot: 5 for a line of five
		// or a cross, 4 for a line of four.
		Assert.Equal(cleared, before.Count(c => !c || !c.parentSlot));
	}

	[Fact]
	public void ASwapThatMakesNoLineIsSwappedBackAndCostsNoMove()
	{
		StartLevel(4);
		Chip left = Game.ChipAt(0, 3);
		Chip right = Game.ChipAt(1, 3);

		Game.Drag(0, 3, 1, 3);
		// The test first waits until the chips have visibly swapped, and only then lets the board
		// settle back.
		Assert.True(Player.RunUntil(() => Game.ChipAt(1, 3) == left, 30), "the chips were not swapped");
		Game.Settle();
		Assert.Same(left, Game.ChipAt(0, 3));
		Assert.Same(right, Game.ChipAt(1, 3));
		// The left chip's transform has returned exactly to its own slot, and the move count stays
		// at 10.
		Assert.Equal(FieldAssistant.main.GetSlot(0, 3).transform.position, left.transform.position);
		Assert.Equal(10, SessionAssistant.MovesCount);
	}

	[Fact]
	public void ABoardWithoutAMoveIsShuffledIntoOneWithAMoveAndNoLine()
	{
		StartLevel(5);
		Game.Settle();
		FieldData level = LevelLoadController.currFieldData;
		List<Slot> slots = FieldAssistant.main.allSlots;
		// At least one chip now differs from the level's layout, while the sorted ids still match,
		// so the same chips were rearranged.
		Assert.Contains(slots, s => s.GetChip().id != level[s.x, s.y].fruit);
		Assert.Equal(slots.Select(s => level[s.x, s.y].fruit).OrderBy(id => id), slots.Select(s => s.GetChip().id).OrderBy(id => id));
		// The shuffle leaves at least one move available but no line already made.
		Assert.NotNull(SessionAssistant.main.FindMove());
		Assert.Empty(SessionAssistant.main.GetSolutions());
	}

	[Fact]
	public void RunningOutOfTimeAfterTheFirstMoveOpensTheTimeUpWindow()
	{
		StartLevel(5);
		Game.Settle();
		// Level 5 shows 5 seconds before the first move.
		Assert.Equal("00:05", Panel.TimeLeftLabel.text);
		// FindMove returns the chips to swap; the first two give the slots to drag between.
		List<Chip> move = SessionAssistant.main.FindMove();
		Slot from = move[0].parentSlot.slot;
		Slot to = move[1].parentSlot.slot;

		Game.Drag(from.x, from.y, to.x, to.y);
		Assert.True(Player.RunUntil(() => Game.Window("TimeUp").IsWindowCompletelyOpen(), 300), "the time-up window did not open");
		Assert.Equal("00:00", Panel.TimeLeftLabel.text);
		Assert.False(SessionAssistant.logic.IsComplete);
		Assert.True(ControlAssistant.IsInputLocked);
	}

	[Fact]
	public void QuittingALevelAfterTheFirstMoveCostsAHeart()
	{
		string save = Game.NewSaveFolder();
		Game.Start(save);
		Controller.SetMatch3Level(3);
		int hearts = Controller.GetHearts();
		Game.PlayLevel();
		Game.Drag(3, 1, 3, 0);
		Game.Settle();

		Game.Click("QuitButton");
		Assert.True(Player.RunUntil(() => Game.Window("QuitMatch3PopUp").IsWindowCompletelyOpen(), 60), "the quit window did not open");
		Game.Click("QuitLevelButton");
		// Quitting after a move takes one heart at once, and the restart shows that the loss was
		// saved.
		Assert.Equal(hearts - 1, Controller.GetHearts());
		Assert.True(Player.RunUntil(() => Game.IsActive("LeaveButton"), 60), "the try-again window did not open");
		Game.Click("LeaveButton");
		Assert.True(Player.RunUntil(BackInTheZoo, 600), "the zoo did not come back");
		Application.Quit();

		Game.Start(save);
		Assert.Equal(hearts - 1, Controller.GetHearts());
	}
}
