using System;
using System.Linq;
using Tournaments.UI;
using UnityEngine;
using Xunit;

/// <summary>
/// The tournaments of the game server stand-in's schedule: the day tournament runs for ten
/// minutes from the server's start, the week and month ones longer.
/// </summary>
public class TournamentsTests
{
	static TournamentEventItem Tournaments => (TournamentEventItem)MonoSingleton<GameController>.Instance.EventController.GetByKey("Tournaments");

	static TournamentPart Day => Tournaments.GetTournamentPartByType(TournamentEventItem.TournamentType.day);

	static void StartWithTournaments(string save)
	{
		Game.Start(save);
		Assert.True(Player.RunUntil(() => MonoSingleton<GameController>.Instance.EventController.HasEvent("Tournaments") && Day.Id != null, 600), "no tournament");
	}

	static UITournamentUser[] Rows() => UnityEngine.Object.FindObjectsOfType<UITournamentUser>().Where(x => !(x is UITournamentUserSelf)).ToArray();

	[Fact]
	public void TwoAccountsScoresAreRankedAndTheEndedDayGivesThePlacesReward()
	{
		// A new start of the server starts its schedule anew, so that the day runs.
		GameServerStandIn.LocalGameServer.Start(GameServerStandIn.LocalGameServer.DefaultPort);
		StartWithTournaments(Game.NewSaveFolder());
		Tournaments.AddScores(30);
		Assert.True(Player.RunUntil(() => Day.Position > 0, 300), "the score was not sent");
		Application.Quit();

		string save = Game.NewSaveFolder();
		StartWithTournaments(save);
		Tournaments.AddScores(100000);
		Assert.True(Player.RunUntil(() => Day.Position == 1, 300), "the best score is not first");
		Assert.True(Player.RunUntil(() => !Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning, 1000));
		Game.Click("TournamentNotification(Clone)");
		Assert.True(Player.RunUntil(() => UnityEngine.Object.FindObjectsOfType<UITournamentUser>().Length >= 3, 300), "the board did not show");
		var board = Rows().Select(x => x.Origin).OrderBy(x => x.rank).ToList();
		// The other tests' players are on the board too: every one who scored, best first.
		Assert.True(board[0].mine && board[0].score == 100000);
		Assert.Contains(board, x => x.score == 30 && !x.mine);
		Assert.Equal(board.Select(x => x.score).OrderByDescending(x => x), board.Select(x => x.score));

		// A rewarded place's icon shows its reward in the tooltip, which a tap closes; on the popup's
		// board of 100 test players, place 4 is past the rewards and has no icon.
		var popup = (UITournamentPopup)Game.Window("TournamentPopup");
		popup.useTestData = true;
		Game.Click("weekTab/off");
		Assert.True(Player.RunUntil(() => Rows().Length == 100, 300), "the test board did not show");
		Assert.False(Rows().Single(x => x.Origin.rank == 4).rewardIcon.gameObject.activeSelf);
		Game.Click("rewardIcon");
		UIBaseWindow tooltip = Game.Window("RewardTooltip");
		Assert.True(tooltip.IsWindowVisible());
		Game.Click("TooltipCloseButton");
		Player.Run(30);
		Assert.False(tooltip.IsWindowVisible());
		Assert.Empty(Game.Errors);
		Application.Quit();

		GameServerStandIn.LocalGameServer.Advance(TimeSpan.FromMinutes(11));
		Game.Start(save);
		int coins = MonoSingleton<GameController>.Instance.GetCoins();
		Assert.True(Player.RunUntil(() => Game.IsActive("TournamentResultButton"), 1000), "no result: " + string.Join("\n", Game.Errors));
		Assert.Equal("1", Game.Window("TournamentResultPopup").GetComponent<UITournamentResultPopup>().rankText.text);
		Game.Click("TournamentResultButton");
		Game.Click("RewardTakeButton");
		Assert.Equal(coins + 100, MonoSingleton<GameController>.Instance.GetCoins());
		Assert.Empty(Game.Errors);
		Assert.True(Player.RunUntil(() => !Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning, 300));
		Application.Quit();

		// Finished, the tournament is not shown again.
		Game.Start(save);
		Player.RunUntil(() => Game.IsActive("TournamentResultButton"), 300);
		Assert.False(Game.IsActive("TournamentResultButton"));
	}
}
