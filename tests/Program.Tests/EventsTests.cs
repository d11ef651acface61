using LineEvent;
using Match3Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The events of the game server stand-in's schedule (stubs/GameServer/Schedule.json), started
/// in the zoo and played from their notifications and popups.
/// </summary>
public class EventsTests
{
	static EventController Events => MonoSingleton<GameController>.Instance.EventController;

	/// <summary>From a new start, opens the event's popup with its notification in the zoo.</summary>
	static void OpenEvent(string save, string notification, string popup)
	{
		Game.Start(save);
		Assert.True(Player.RunUntil(() => Game.IsActive(notification + "(Clone)") && !Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning, 600),
			"no notification " + notification + ": " + string.Join("\n", Game.Errors));
		Game.Click(notification + "(Clone)");
		Assert.True(Game.Window(popup).IsWindowVisible(), popup + " did not open");
	}

	/// <summary>Plays the event's level 1 board (the first level's) from its task window.</summary>
	static void PlayFirstBoard(string playButton, bool win)
	{
		Game.Click(playButton);
		Game.Click("PlayButton");
		Assert.True(Player.RunUntil(() => FieldAssistant.main && MonoSingleton<FieldCamera>.Instance.IsFieldShown && !ControlAssistant.IsInputLocked, 600), "the level did not start");
		if (win)
		{
			Game.WinFirstBoard();
		}
		else
		{
			Game.Drag(5, 4, 5, 3);
			Game.Settle();
		}
	}

	[Fact]
	public void TheScheduledEventsStartInTheZooAndTheLineEventsLevelMovesItsProgressAndGivesItsChest()
	{
		string save = Game.NewSaveFolder();
		OpenEvent(save, "LineNotification", "LinePopup");
		// The popup's and the notification's timers are written again every second.
		TMPro.TMP_Text popupTimer = ((UISpecialEventPopup)Game.Window("LinePopup")).timerTextElement;
		TMPro.TMP_Text notificationTimer = GameObject.Find("LineNotification(Clone)").GetComponent<UIEventNotification>().timerTextElement;
		popupTimer.text = notificationTimer.text = string.Empty;
		Player.Run(40);
		Assert.NotEqual(string.Empty, popupTimer.text);
		Assert.NotEqual(string.Empty, notificationTimer.text);
		Assert.True(Events.HasEvent("infinity_levels") && Events.HasEvent("check_point"));
		Assert.True(Game.IsActive("InfinityLevelsNotification(Clone)") && Game.IsActive("CheckPointNotification(Clone)"));
		var line = (LineEventItem)Events.GetByKey("line");
		Assert.Equal(0, line.CurrentLevel);

		GameController controller = MonoSingleton<GameController>.Instance;
		int materials = controller.GetCurrency(SoftCurrencyType.Materials);
		PlayFirstBoard("LinePlayButton", true);
		Assert.Equal(1, line.CurrentLevel);
		int coins = controller.GetCoins();
		// Level 1 is the reward's first key level: its chest flies out and pays its 50 coins.
		Assert.True(Player.RunUntil(() => controller.GetCoins() == coins + 50, 600), "the chest paid nothing");
		Game.Click("continueButton");
		Assert.True(Player.RunUntil(() => SceneManager.GetActiveScene().name == "ZooScene" && Game.Window("SceneLoadingScreen").IsWindowCompletelyClosed(), 600));
		Assert.Equal(materials + 1, controller.GetCurrency(SoftCurrencyType.Materials));

		// The same level won again (as the test tools' SetLevel replays it) pays one Material more.
		controller.SetMatch3Level(1);
		Assert.True(Player.RunUntil(() => Game.IsActive("LineNotification(Clone)") && !Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning, 600), "no notification");
		Game.Click("LineNotification(Clone)");
		PlayFirstBoard("LinePlayButton", true);
		Game.Click("continueButton");
		Assert.True(Player.RunUntil(() => SceneManager.GetActiveScene().name == "ZooScene" && Game.Window("SceneLoadingScreen").IsWindowCompletelyClosed(), 600));
		Assert.Equal(materials + 2, controller.GetCurrency(SoftCurrencyType.Materials));
		Assert.Empty(Game.Errors);
		Application.Quit();

		Game.Start(save);
		Assert.True(Player.RunUntil(() => Game.IsActive("LineNotification(Clone)"), 300), "no notification at the next start");
		Assert.Equal(2, ((LineEventItem)Events.GetByKey("line")).CurrentLevel);
	}

	[Fact]
	public void LeavingTheCheckPointLevelAsksFirstAndOnlyTheAcceptLeaves()
	{
		OpenEvent(Game.NewSaveFolder(), "CheckPointNotification", "CheckPointEventPopup");
		PlayFirstBoard("CheckPointPlayButton", false);
		Assert.Equal("checkpoint", LevelLoadController.LevelKey);

		Game.Click("QuitButton");
		Game.Click("QuitLevelButton");
		Assert.True(Game.Window("CheckPointPopup").IsWindowVisible());
		Game.Click("CheckPointStayButton");
		Player.RunUntil(() => false, 30);
		Assert.True(FieldAssistant.main, "the level was left");
		Assert.False(Game.Window("CheckPointPopup").IsWindowVisible());

		Game.Click("QuitLevelButton");
		Game.Click("CheckPointLeaveButton");
		Assert.True(Player.RunUntil(() => SceneManager.GetActiveScene().name == "ZooScene", 600), "the level was not left");
		Assert.Empty(Game.Errors);
	}
}
