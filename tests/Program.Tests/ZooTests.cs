/*
 * Tests of the zoo map's input and HUD readouts, each beginning with StartInTheZoo, which starts a
 * save and waits for the cutscene and camera move to end. Input goes through HostInput drags at
 * screen points and Game clicks on named objects. Several tests quit and restart on the same save
 * folder to check that audio toggles and the keeper's position are kept. StartInTheZoo is
 * internal, so other test classes can call it.
 */
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;

/// <summary>The zoo's map input and HUD, played from the host's input lines.</summary>
public class ZooTests
{
	/// <summary>The gate on the screen after a start, as README gives it.</summary>
	static readonly Vector3 GatePoint = new Vector3(540f, 1367f);

	static UIGameWindow GameUI => MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

	static Building Gate => MonoSingleton<GameController>.Instance.Locations.GetBuildingByName("Gate");

	internal static void StartInTheZoo(string save)
	{
		Game.Start(save);
		// Waits until no cutscene action runs and the camera has reached its target, so that fixed
		// screen points such as the gate's match the map. Up to 1000 RunUntil steps are allowed.
		Assert.True(Player.RunUntil(() => !Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning && !CameraController.Instance.IsMovingToTarget, 1000), "the zoo's scene did not end");
	}

	[Fact]
	public void OnlyAPressHeldOnACustomizableBuildingOpensItsCustomization()
	{
		StartInTheZoo(Game.NewSaveFolder());
		// Before the gate is made customizable, even the long hold (40) opens nothing.
		HostInput.Drag(GatePoint, GatePoint, 40);
		Assert.False(Game.Window("CustomizeBuilding").IsWindowVisible());

		// After MakeCustomizeable, three holds are told apart: a short one (5), one that moves 200
		// to the right, and a long one in place (40). Only the last opens the window.
		Gate.MakeCustomizeable();
		HostInput.Drag(GatePoint, GatePoint, 5);
		Assert.False(Game.Window("CustomizeBuilding").IsWindowVisible());
		HostInput.Drag(GatePoint, GatePoint + new Vector3(200f, 0f), 40);
		Assert.False(Game.Window("CustomizeBuilding").IsWindowVisible());
		HostInput.Drag(GatePoint, GatePoint, 40);
		Assert.True(Game.Window("CustomizeBuilding").IsWindowVisible());
	}

	[Fact]
	public void TheSettingsTogglesHandTheirValuesToTheAudioAndAreKeptAcrossAStart()
	{
		string save = Game.NewSaveFolder();
		StartInTheZoo(save);
		Game.Click("SettingsButton");
		Assert.True(Game.Window("Settings").IsWindowVisible());
		// Outside the server's test mode the settings show no test button.
		Assert.False(Game.IsActive("testButton"));
		Game.Click("_musicToggle");
		Game.Click("_soundToggle");
		// One click on each toggle turns music and sound off, and both ambient sources stop.
		Assert.False(MonoSingleton<AudioManager>.Instance.IsMusicOn());
		Assert.False(MonoSingleton<AudioManager>.Instance.ambientPlayers.player1.source.isPlaying || MonoSingleton<AudioManager>.Instance.ambientPlayers.player2.source.isPlaying);
		Application.Quit();

		StartInTheZoo(save);
		AudioManager audio = MonoSingleton<AudioManager>.Instance;
		// After the restart the saved toggles keep music, sound, the game music and the scene
		// audio source off.
		Assert.False(audio.IsMusicOn() || audio.IsSoundOn() || audio.gameMusic.isPlaying || audio.sceneAudioSource.enabled);
		Game.Click("SettingsButton");
		Game.Click("_musicToggle");
		Game.Click("_soundToggle");
		// Toggling back on restarts the game music and enables the scene source again.
		Assert.True(audio.gameMusic.isPlaying && audio.sceneAudioSource.enabled);
		Assert.True(audio.ambientPlayers.player1.source.isPlaying || audio.ambientPlayers.player2.source.isPlaying);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void TheHudCountsTheProgressAndTheHeartsTimersStartAtTheRecoveryTimeAndTick()
	{
		StartInTheZoo(Game.NewSaveFolder());
		GameController game = MonoSingleton<GameController>.Instance;
		game.AddCurrency(2, SoftCurrencyType.Stars);
		Assert.Equal("2", GameUI.currencyController.GetCurrencyItem(SoftCurrencyType.Stars).text.text);
		// With full hearts the timer shows the localized full text rather than a countdown.
		Assert.Equal(Language.Get("HUD.HeartsFull", "Common"), GameUI.heartsTimerTextElement.text);

		Assert.True(game.TrySubstractHeart());
		Assert.Equal(game.GetHearts().ToString(), GameUI.heartsCountTextElement.text);
		string first = GameUI.heartsTimerTextElement.text;
		// Losing a heart starts recovery at 30:00. 29:59 is accepted in case a second passes
		// before the read.
		Assert.Contains(first, new[] { "30:00", "29:59" });
		// The recovery runs on the clock; the HUD reads it again each second of play.
		System.Threading.Thread.Sleep(1100);
		// The 1.1-second sleep moves the real clock past a second, and 31 steps give the HUD its
		// next read.
		Player.Run(31);
		// The pattern accepts any mm:ss value, so the exact second reached does not matter.
		Assert.Matches("^[0-5][0-9]:[0-5][0-9]$", GameUI.heartsTimerTextElement.text);
		Assert.NotEqual(first, GameUI.heartsTimerTextElement.text);

		Game.Click("HeartsButton");
		Assert.True(Game.Window("GetMoreLives").IsWindowVisible());
		TMPro.TMP_Text timer = Game.Window("GetMoreLives").GetComponent<UIMoreLivesPopUp>().timerTextElement;
		first = timer.text;
		// The popup's own timer is checked the same way: a real second, then 31 steps.
		System.Threading.Thread.Sleep(1100);
		Player.Run(31);
		Assert.NotEqual(first, timer.text);
		Game.Click("CloseLivesButton");
		// The method group is passed so RunUntil polls until the close has fully finished.
		Assert.True(Player.RunUntil(Game.Window("GetMoreLives").IsWindowCompletelyClosed, 60));
	}

	[Fact]
	public void ASecondStartShowsTheKeeperWhereHeWasLeftWithTheCameraOnHim()
	{
		string save = Game.NewSaveFolder();
		StartInTheZoo(save);
		// Only the position is set here, so the restart shows that quitting saved it.
		MonoSingleton<GameController>.Instance.GetCharacterByName("Keeper").SetPosition(new Vector3(2f, 0f, 2f));
		Application.Quit();

		StartInTheZoo(save);
		Vector3 keeper = MonoSingleton<GameController>.Instance.GetCharacterByName("Keeper").transform.position;
		Assert.Equal(new Vector3(2f, 0f, 2f), keeper);
		// The camera stands at the keeper plus its focus offset, so it was centred on him at the
		// start.
		Assert.Equal(keeper + CameraController.Instance.focusOffset, CameraController.Instance.transform.position);
	}

	[Fact]
	public void OnceAnAreaIsUnlockedTheAdditionalButtonPlaysItsLevelGroup()
	{
		StartInTheZoo(Game.NewSaveFolder());
		Assert.False(Game.IsActive("AdditionalPlayButton"));
		MonoSingleton<GameController>.Instance.Journal.UnlockAnimalArea("Lions");
		// The button's state is recomputed right after the unlock, before it is clicked.
		GameUI.UpdateMatch3Button();
		Game.Click("AdditionalPlayButton");
		Assert.True(Game.Window("TasksForLevel").IsWindowVisible());
		Game.Click("PlayButton");
		// Passes once a field assistant exists and the loaded level type is Additional. On
		// timeout, the collected errors are joined into the message.
		Assert.True(Player.RunUntil(() => Match3Engine.FieldAssistant.main && Match3Engine.LevelLoadController.Match3Type == Match3Engine.Match3Type.Additional, 600),
			"the additional level did not start: " + string.Join("\n", Game.Errors));
	}
}
