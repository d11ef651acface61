using System;
using System.Collections.Generic;
using System.Linq;
using Match3Engine;
using Match3Engine.Abilities;
using UnityEngine;
using Xunit;

/// <summary>
/// The level elements on fixed boards, played from the zoo. Slots are named "xy", counted from
/// the bottom left. Level 6 holds the special chips, 7 the blockers, 8 honey, juice and acorns,
/// 9 a dragon rocket and a corn firework, 10 and 11 the collectibles; only 8 and a column of 11
/// get new chips from the top.
/// </summary>
public class Match3ElementsTests
{
	static CollectLevelLogic Logic => (CollectLevelLogic)SessionAssistant.logic;

	static void StartLevel(int level, int fails = 0)
	{
		UnityEngine.Random.InitState(level);
		Game.Start(Game.NewSaveFolder());
		MonoSingleton<GameController>.Instance.SetMatch3Level(level);
		MonoSingleton<GameController>.Instance.SetMatch3Fails(string.Empty, fails);
		Game.PlayLevel();
	}

	static Slot Slot(int x, int y)
	{
		return FieldAssistant.main.GetSlot(x, y);
	}

	static Dictionary<string, Chip> Board()
	{
		return FieldAssistant.main.allSlots.Where(s => s.GetChip()).ToDictionary(s => s.x + "" + s.y, s => s.GetChip());
	}

	static string Cleared(Dictionary<string, Chip> board)
	{
		return string.Join(" ", board.Where(p => !p.Value || p.Value.destroing).Select(p => p.Key).OrderBy(k => k));
	}

	static int Collected(int id)
	{
		return Logic.GetTask(id).Collected;
	}

	/// <summary>Presses and releases on a slot, as the host's tap does.</summary>
	static void Tap(int x, int y)
	{
		Vector3 point = FieldCamera.WorldToScreenPoint(Slot(x, y).transform.position);
		Input.SetMouse(point, true);
		Player.Frame();
		Input.SetMouse(point, false);
		Player.Frame();
	}

	static void TapTwice(int x, int y)
	{
		Tap(x, y);
		Player.Run(5);
		Tap(x, y);
	}

	/// <summary>Runs until the condition holds and nothing moves or is cleared on the board.</summary>
	static void Calm(Func<bool> condition)
	{
		Assert.True(Player.RunUntil(() => condition() && SessionAssistant.main.CanIFinish(), 900), "the board did not calm down");
	}

	[Theory]
	[InlineData(1, 1, 1, 1, 1, 1, "01 10 11 12 21")]
	[InlineData(4, 2, 4, 3, 4, 2, "03 15 20 26 31 34 42 43 45 52 56 61 64")]
	[InlineData(0, 5, 1, 5, 0, 5, "05 15 25 35 45 55 64 65 66")]
	[InlineData(2, 3, 2, 2, 6, 0, "02 12 23 56 60 61 62 63 64 65 66")]
	public void ASpecialChipClearsItsAreaOneColourOrItsLine(int x1, int y1, int x2, int y2, int specialX, int specialY, string cleared)
	{
		// A bomb tapped twice: the plus around it. The rainbow swapped with a bilberry: every
		// bilberry. The rocket swiped right: its row, then a blast where it stops. Three lemons
		// matched fill the lawnmower's bottle: it drives up its column, then blasts.
		StartLevel(6);
		Dictionary<string, Chip> board = Board();
		Chip special = Game.ChipAt(specialX, specialY);

		if (x1 == x2 && y1 == y2)
		{
			TapTwice(x1, y1);
		}
		else
		{
			Game.Drag(x1, y1, x2, y2);
		}
		Assert.True(Player.RunUntil(() => !special, 600), "the special chip did not go off");
		Assert.Equal(cleared, Cleared(board));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void BlockersLoseALayerPerHitAndDropTheirCollectibles()
	{
		StartLevel(7);
		Block bush = Slot(3, 4).GetBlock();
		Block wood = Slot(3, 2).GetBlock();
		Block wall = Slot(4, 2).GetBlock();
		HeartBox weakHeart = (HeartBox)Game.ChipAt(2, 3);
		HeartBox stoneHeart = (HeartBox)Game.ChipAt(5, 3);
		Chip toyBox = Game.ChipAt(4, 3);
		Chip crate = Game.ChipAt(3, 5);
		Chip iced = Game.ChipAt(3, 1);
		Chip tied = Game.ChipAt(2, 2);
		Pumpkin pumpkin = Game.ChipAt(4, 4).GetAbility<Pumpkin>();
		Chip iceBomb = Game.ChipAt(6, 0);
		Chip[] iceBombNeighbours = { Game.ChipAt(5, 0), Game.ChipAt(6, 1) };

		// The bomb's blast hits each of them once, and its move sets the ice bomb off.
		TapTwice(3, 3);
		Calm(() => !iceBomb);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { bush.level, wood.level, wall.level });
		Assert.True(!weakHeart && stoneHeart && !stoneHeart.StoneBlocked);
		Assert.False(toyBox);
		Assert.False(crate);
		Assert.Equal(3, Game.ChipAt(3, 5).id);
		Assert.Equal(1, iced.GetAbility<IceAbility>().Power);
		Assert.True(tied && !tied.GetAbility<LockAbility>());
		Assert.Equal(1f, pumpkin.FillingProgress);
		Assert.All(iceBombNeighbours.Append(Game.ChipAt(6, 0)), c => Assert.Equal(2, c.GetAbility<IceAbility>().Power));
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Collected(13), Collected(1011), Collected(1009), Collected(27) });

		// A line beside the pumpkin fills it: it blasts the whole board, the next layer of each.
		Game.Drag(6, 4, 6, 5);
		Calm(() => !pumpkin);
		Assert.True(!bush && !wood && !wall && !stoneHeart);
		Assert.True(iced && !iced.GetAbility<IceAbility>());
		Assert.All(iceBombNeighbours, c => Assert.Equal(1, c.GetAbility<IceAbility>().Power));
		Assert.Equal(new[] { 2, 2 }, new[] { Collected(13), Collected(1011) });
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void HoneySpreadsAfterAMoveThatClearsNoneAndJuiceAndAcornsKeepComing()
	{
		StartLevel(8);
		Chip juice = Game.ChipAt(5, 1);

		// The line under the juice lets it fall on its collector; no honey was cleared, so the
		// honey spreads to its one free neighbour.
		Game.Drag(6, 0, 5, 0);
		Game.Settle();
		Assert.False(juice);
		Assert.Equal(1, Collected(8));
		Assert.NotNull(Slot(0, 1).GetAbility<HoneyAbility>());
		Assert.Equal(2, Logic.GetTask((int)ChipType.Yogurt3x3).Need);
		// The jam and nut logics drop a new juice and an iced acorn, one of each at most.
		Assert.Single(FieldAssistant.main.GetCachedItems<Juice>());
		Acorn acorn = Assert.Single(FieldAssistant.main.GetCachedItems<Acorn>());
		Assert.NotNull(acorn.GetChip().GetAbility<IceChestnutAbility>());

		// A line beside the new honey clears it, and no honey spreads after that move.
		Game.Drag(2, 3, 1, 3);
		Game.Settle();
		Assert.Null(Slot(0, 1).GetAbility<HoneyAbility>());
		Assert.Single(FieldAssistant.main.GetCachedItems<HoneyAbility>());
		Assert.Equal(1, Collected((int)ChipType.Yogurt3x3));
		Assert.Single(FieldAssistant.main.GetCachedItems<Juice>());
		Assert.Single(FieldAssistant.main.GetCachedItems<Acorn>());
		Assert.Empty(Game.Errors);
	}

	[Theory]
	[InlineData(2, 5, 1, 5, "41 50 51 52 61", 1008, 1)]
	[InlineData(5, 6, 4, 6, "00 22 60", 4, 5)]
	public void RocketsHitTheGoalPiecesTheirFindersPick(int x1, int y1, int x2, int y2, string targets, int goal, int collected)
	{
		// The dragon rocket matched flies to the ball, the open goal listed first, and blasts the
		// plus around it (no match can reach the ball: no chip has its colour). The corn firework
		// matched with two grapes sends its three rockets at the three grapes left.
		StartLevel(9);
		Dictionary<string, Chip> board = Board();
		Chip[] hit = targets.Split(' ').Select(key => board[key]).ToArray();

		Game.Drag(x1, y1, x2, y2);
		Calm(() => hit.All(c => !c));
		Assert.Equal(collected, Collected(goal));
		Assert.Empty(Game.Errors);
	}

	[Theory]
	[InlineData(10, "1008:1 1013:1 1007:1")]
	[InlineData(11, "1006:1 1003:1 6:1")]
	public void CollectiblesReachedByAMatchFeedTheirGoals(int level, string collected)
	{
		// Level 10: beside the line, the ball and the egg of its colour and the snowflake; the
		// ball of another colour stays. Level 11: the acorn beside it crumbles, the santa hat and
		// then the ice mushroom fall onto the collector under the line.
		StartLevel(level);
		Game.Drag(4, 2, 3, 2);
		Assert.True(Player.RunUntil(() => string.Join(" ", Logic.TaskList.Select(t => t.TargetId + ":" + t.Collected)) == collected, 600),
			"the goals counted " + string.Join(" ", Logic.TaskList.Select(t => t.TargetId + ":" + t.Collected)));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void AfterEnoughFailsTheFirstGoalColourComesMoreOften()
	{
		// Level 9's balance says one fail is enough; its goals are the ball, which no pattern
		// helps, then grapes.
		StartLevel(9, 1);
		Assert.Equal(30f, ChipSet.GetProbability(4));
		Assert.Equal(20f, ChipSet.GetProbability(3));
	}
}
