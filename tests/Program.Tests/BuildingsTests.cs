/*
 * Plays the zoo's gate, businesses and training through HostInput taps and presses and the Player
 * frame loop, then checks states, coins, skins and positions. Each test starts on a new save
 * folder. Calling Application.Quit and then starting again on the same folder checks what a
 * relaunch keeps. Presses wait for the camera to stop, because a world point is turned into a
 * screen point from where the camera is at that moment. Coin checks compare with a count taken
 * before the action, so they hold for any starting balance.
 */
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using Business;
using Training;
using UnityEngine;
using Xunit;

/// <summary>The zoo's buildings, businesses and training, played from the host's input.</summary>
public class BuildingsTests
{
	/// <summary>
	/// Read again on every use, so after a quit and a new start these give the new run's
	/// controller, gate and bus.
	/// </summary>
	static GameController Controller => MonoSingleton<GameController>.Instance;

	static Building Gate => Controller.Locations.GetBuildingByName("Gate");

	static BusinessItem HotDogBus => Controller.BuildManager.GetItemWithName("HotDogBus");

	/// <summary>
	/// Fails the test when no active button has that name, then runs one frame after the tap.
	/// </summary>
	static void Click(string name)
	{
		Assert.True(HostInput.Click(name), "no active button " + name);
		Player.Frame();
	}

	/// <summary>Holds a press for some frames on the screen point of a world point, as the host's press does.</summary>
	static void Press(Vector3 world, int frames)
	{
		// Waits up to 300 frames; a screen point taken while the camera still moves would miss the
		// target once it settles.
		Assert.True(Player.RunUntil(() => !CameraController.Instance.IsMovingToTarget, 300), "the camera did not stop");
		Vector3 point = CameraController.Instance.MainCamera.WorldToScreenPoint(world);
		// The drag starts and ends at the same point, so it is a press held in place: the tests
		// pass 0 frames for a tap and 40 for a long press.
		HostInput.Drag(point, point, frames);
	}

	/// <summary>
	/// Every press on the gate aims at this point, 1.5 units up from the gate object's position.
	/// </summary>
	static Vector3 GatePoint => Gate.Object.transform.position + new Vector3(0f, 1.5f, 0f);

	/// <summary>A second start, once the first scene's quest is done, opens the businesses.</summary>
	static void StartWithBusinesses(string save)
	{
		ZooTests.StartInTheZoo(save);
		Application.Quit();
		ZooTests.StartInTheZoo(save);
		// Fails if the second start did not open the build manager.
		Assert.True(Controller.BuildManager.available);
		Game.Click("JournalButton");
		Click("BusinessTab");
	}

	[Fact]
	public void TheGatesBuildIsSpedUpForCoinsAndClaimedWithATap()
	{
		ZooTests.StartInTheZoo(Game.NewSaveFolder());
		// One star is added before the journal's quest button is tapped, and the build is then
		// expected to start within 600 frames.
		Controller.AddCurrency(1, SoftCurrencyType.Stars);
		Game.Click("JournalButton");
		Click("questJournal/questsContainer/elementTemplate(Clone)/button");
		Assert.True(Player.RunUntil(() => Gate.CurrentState == Building.State.Building && !ActionManager.Instance.IsRunning, 600), "the build did not start");
		// A tap 400 pixels to the right of the gate's screen point must not open the speed-up
		// popup; only the press on the gate does.
		Vector3 offGate = CameraController.Instance.MainCamera.WorldToScreenPoint(GatePoint) + new Vector3(400f, 0f);
		HostInput.Drag(offGate, offGate, 0);
		Assert.False(Game.Window("SpeedUpPopup").IsWindowVisible());
		Press(GatePoint, 0);
		Assert.True(Game.Window("SpeedUpPopup").IsWindowVisible());
		int coins = Controller.GetCoins();
		Game.Click("AcceptButton");
		// Speeding up takes exactly the settings' GetSpeedUpPrice(60) from the balance, and the
		// gate then waits for a claim tap.
		Assert.Equal(coins - Controller.GameSettings.GetSpeedUpPrice(60), Controller.GetCoins());
		Assert.Equal(Building.State.WaitingForButton, Gate.CurrentState);
		Assert.True(Player.RunUntil(() => Game.IsActive("LocationCloud(Clone)"), 60), "no cloud over the gate");

		Press(GatePoint, 0);
		Assert.True(Player.RunUntil(() => Gate.CurrentSkin == "gate_repaired", 60), "the gate was not claimed");
		Assert.True(Gate.Object.GetComponentInChildren<BuildingParticlesTransition>().gameObject.activeSelf);
		// The claim tap costs nothing: the balance still equals the one right after the speed-up.
		Assert.Equal(coins - Controller.GameSettings.GetSpeedUpPrice(60), Controller.GetCoins());
	}

	[Fact]
	public void ALongPressCustomizesTheGateForCoinsAndCancelRevertsThePreview()
	{
		ZooTests.StartInTheZoo(Game.NewSaveFolder());
		Gate.MakeCustomizeable();
		int coins = Controller.GetCoins();
		Transform stone = Gate.Object.skinsRoot.Find("gate_stone");
		// A 40-frame press on the gate opens customizing, and the option button makes the
		// gate_stone skin visible as a preview.
		Press(GatePoint, 40);
		Click("elementTemplate(Clone)/button#1");
		Assert.True(stone.gameObject.activeSelf);
		// Cancel hides the preview again and leaves the balance unchanged.
		Click("CancelCustomizeButton");
		Assert.False(stone.gameObject.activeSelf);
		Assert.Equal(coins, Controller.GetCoins());

		Player.Run(30);
		Press(GatePoint, 40);
		Click("elementTemplate(Clone)/button#1");
		// Only accepting charges: 150 coins are taken, and the gate keeps gate_stone as its
		// current skin.
		Click("acceptButton");
		Assert.Equal(coins - 150, Controller.GetCoins());
		Assert.Equal("gate_stone", Gate.CurrentSkin);
		Assert.True(stone.gameObject.activeSelf);
		Assert.NotNull(Gate.Object.GetComponentInChildren<BuildingTransitionPlayable>().GetComponent<Animator>());
	}

	[Fact]
	public void ABusinessBoughtOnAZoneEarnsIncomeForItsCloudAndIsUpgraded()
	{
		StartWithBusinesses(Game.NewSaveFolder());
		int coins = Controller.GetCoins();
		// The first slot's buy button puts the bus on zone 1 before any zone is confirmed.
		Click("slot(Clone)/buyBtn#0");
		Assert.Equal(1, HotDogBus.buildZoneID);
		// The other zone is off screen: the map is dragged to it, then tapped.
		Assert.True(Player.RunUntil(() => !CameraController.Instance.IsMovingToTarget, 300), "the camera did not stop");
		// A 960-pixel drag to the left (from x 1000 to x 40) over 5 frames moves the map so that
		// zone 2 can be tapped.
		HostInput.Drag(new Vector3(1000f, 960f), new Vector3(40f, 960f), 5);
		Press(Controller.BuildManager.FindBuildZoneByID(2).transform.position, 0);
		Assert.Equal(2, HotDogBus.buildZoneID);
		Click("ConfirmButton");
		Assert.Equal(BusinessItem.State.Built, HotDogBus.state);
		// Confirming builds the bus for 100 coins. No cloud shows yet, because no income has come
		// in.
		Assert.Equal(coins - 100, Controller.GetCoins());
		Assert.Empty(Game.Errors);
		Assert.False(Game.IsActive("BusinessCloud(Clone)"));

		// The income comes on the clock.
		System.Threading.Thread.Sleep(3100);
		Assert.True(Player.RunUntil(() => Game.IsActive("BusinessCloud(Clone)"), 60), "no cloud over the business");
		Click("BusinessCloud(Clone)");
		// The cloud's tap pays 20, so the balance is the start minus 100 plus 20.
		Assert.Equal(coins - 100 + 20, Controller.GetCoins());

		Game.Click("JournalButton");
		Click("slot(Clone)/buyUpgradeButton");
		Click("slot(Clone)/upgradeButton");
		Assert.True(Player.RunUntil(() => HotDogBus.level == 1, 300), "the business was not upgraded");
		// The upgrade costs 50 and shows the skin at index 1 of the business building.
		Assert.Equal(coins - 100 + 20 - 50, Controller.GetCoins());
		Assert.True(HotDogBus.businessBuilding.buildingSkins[1].gameObject.activeSelf);
	}

	[Fact]
	public void ABusinessIsMovedWithALongPressOrFromTheJournalAndStaysWhereItWasPut()
	{
		string save = Game.NewSaveFolder();
		StartWithBusinesses(save);
		Click("slot(Clone)/buyBtn#0");
		Click("ConfirmButton");
		Assert.Equal(1, HotDogBus.buildZoneID);

		// The long press waits for the build window to be fully closed, for up to 100 frames.
		Assert.True(Player.RunUntil(() => Game.Window("BuildWindow").IsWindowCompletelyClosed(), 100), "the build window did not close");
		Press(HotDogBus.businessBuilding.transform.position, 40);
		// Right after the long press the confirm button is not active; two taps on NextZoneButton
		// come before it is tapped.
		Assert.False(Game.IsActive("ConfirmButton"));
		Click("NextZoneButton");
		Click("NextZoneButton");
		Click("ConfirmButton");
		Assert.Equal(2, HotDogBus.buildZoneID);
		// The building must stand exactly on zone 2's position, not just be assigned to it.
		Assert.Equal(Controller.BuildManager.FindBuildZoneByID(2).transform.position, HotDogBus.businessBuilding.transform.position);

		// A second business is built before the bus is moved from the journal.
		Assert.True(Player.RunUntil(() => Game.Window("BuildWindow").IsWindowCompletelyClosed(), 100), "the build window did not close");
		Game.Click("JournalButton");
		Click("slot(Clone)/buyBtn#1");
		Click("ConfirmButton");
		Assert.True(Player.RunUntil(() => Game.Window("BuildWindow").IsWindowCompletelyClosed(), 100), "the build window did not close");
		Game.Click("JournalButton");
		Click("slot(Clone)/moveBtn#0");
		// Closing the ask popup cancels the move, so build mode stays off; the second try goes on
		// with ContinueButton.
		Click("AskForMoveBusinessPopup/CloseButton");
		Assert.False(Controller.BuildManager.buildMode);
		Game.Click("JournalButton");
		Click("slot(Clone)/moveBtn#0");
		Click("ContinueButton");
		Click("PreviousZoneButton");
		Click("ConfirmButton");
		// PreviousZoneButton from zone 2 puts the bus back on zone 1.
		Assert.Equal(1, HotDogBus.buildZoneID);
		Application.Quit();

		ZooTests.StartInTheZoo(save);
		Assert.Equal(BusinessItem.State.Built, HotDogBus.state);
		// After the relaunch the bus is still built and stands on zone 1's position, so the save
		// kept its last move.
		Assert.Equal(Controller.BuildManager.FindBuildZoneByID(1).transform.position, HotDogBus.businessBuilding.transform.position);
	}

	[Fact]
	public void TheTrainingTutorialLeadsToATrainingLevelWhoseCutscenePlaysAndIsNotShownAgain()
	{
		string save = Game.NewSaveFolder();
		ZooTests.StartInTheZoo(save);
		// The gate's quest opens the training.
		MonoSingleton<QuestSystem>.Instance.GetQuestByName("Q1_Gate").Status = Quest.State.Complete;
		Application.Quit();

		// Game.Start is used here rather than ZooTests.StartInTheZoo, and the wait below accepts
		// either the tutorial button or the daily bonus popup.
		Game.Start(save);
		// The day's bonus comes first when it is due.
		Assert.True(Player.RunUntil(() => Game.IsActive("TrainingJournalButton") || Game.Window("DailyBonusPopup").IsWindowCompletelyOpen(), 300), "the training tutorial did not show");
		// When the bonus popup came first, TakeButton takes the bonus, and the tutorial button is
		// waited for again.
		if (!Game.IsActive("TrainingJournalButton"))
		{
			Game.Click("TakeButton");
			Assert.True(Player.RunUntil(() => Game.IsActive("TrainingJournalButton"), 300), "the training tutorial did not show");
		}
		Click("TrainingJournalButton");
		Click("TrainingTabButton");
		Click("TrainingItemButton");
		Game.Click("PlayButton");
		Assert.True(Player.RunUntil(() => Match3Engine.FieldAssistant.main && !Match3Engine.ControlAssistant.IsInputLocked, 600), "the training level did not start: " + string.Join("\n", Game.Errors));
		// The level that started must be of the training type, not a main level.
		Assert.Equal(Match3Engine.Match3Type.Training, Match3Engine.LevelLoadController.Match3Type);
		Game.WinFirstBoard();
		Game.Click("continueButton");
		Assert.True(Player.RunUntil(() => Game.IsActive("JournalButton"), 900), "the zoo did not come back");

		TrainingItem lionJump = MonoSingleton<TrainingController>.Instance.trainingItems[0];
		// Winning the training level makes the first training item's cutscene available.
		Assert.Equal(CutsceneState.Available, lionJump.cutsceneState);
		Game.Click("JournalButton");
		Click("TrainingTab");
		Click("trainingContainer/elementTemplate(Clone)/cutsceneButton");
		Assert.True(ActionManager.Instance.IsRunning);
		// Tapping the cutscene button starts an action at once and marks the cutscene as viewed in
		// the same frame.
		Assert.Equal(CutsceneState.Viewed, lionJump.cutsceneState);
		Application.Quit();

		ZooTests.StartInTheZoo(save);
		// After the relaunch the tutorial button does not come back.
		Assert.False(Game.IsActive("TrainingJournalButton"));
	}
}
