/*
 * End-to-end tests of the quest journal, driven through the game's UI. Each test starts a fresh
 * save folder and waits for the opening scene and the camera move to settle. It then clicks named
 * UI paths and asserts on quest status, currency and which quest elements are on screen. The
 * static helpers are getters, so every access resolves the singletons' current instances,
 * including after a quit and a restart on the same save. OpenJournal needs a started game, either
 * its own start or one that is already running when newStart is false.
 */
using System.Linq;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;

public class QuestTests
{
	/// <summary>
	/// A getter rather than a field, so each use reads the controller that exists now, which
	/// matters across the quit and restart in the first test.
	/// </summary>
	static GameController Controller => MonoSingleton<GameController>.Instance;

	static Quest Quest(string id) => MonoSingleton<QuestSystem>.Instance.GetQuestByName(id);

	static UIQuestJournalWindow Journal => MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");

	/// <summary>Starts the zoo, lets its opening scene end and opens the journal with the HUD's button.</summary>
	static void OpenJournal(string save, bool newStart = true)
	{
		// With newStart false the running session is reused, and the save argument is not read,
		// which is why the second test can pass null.
		if (newStart)
		{
			Game.Start(save);
		}
		// The journal button is clicked only once no cutscene action runs and the camera has
		// stopped moving. 1000 bounds how long RunUntil waits, and the message shows on timeout.
		Assert.True(Player.RunUntil(() => !ActionManager.Instance.IsRunning && !CameraController.Instance.IsMovingToTarget, 1000), "the zoo's scene did not end");
		Click("JournalButton");
	}

	/// <summary>Clicks as the host does and lets the game run.</summary>
	static void Click(string name)
	{
		Game.Click(name);
		// Thirty steps of play after each click give the game time to react before the caller
		// asserts.
		Player.Run(30);
	}

	/// <summary>
	/// Scans every live quest element, so a quest counts as listed if any open list shows it. The
	/// null-conditional skips elements with no quest bound.
	/// </summary>
	static bool Listed(string id) => Object.FindObjectsOfType<Assets.Scripts.Quests.Elements.UIQuestElement>().Any(e => e.Quest?.Id == id);

	[Fact]
	public void AQuestTakenFromTheJournalBuildsAcrossARestartAndIsClaimed()
	{
		string save = Game.NewSaveFolder();
		OpenJournal(save);
		// The balance read after adding a star is the baseline, and the assert below shows that
		// taking the gate quest costs exactly one star.
		Controller.AddCurrency(1, SoftCurrencyType.Stars);
		int stars = Controller.GetCurrency(SoftCurrencyType.Stars);
		Click("questJournal/questsContainer/elementTemplate(Clone)/button");
		Assert.True(Player.RunUntil(() => Quest("Q1_Gate").Status == Assets.Scripts.Quests.Quest.State.Building, 600));
		Assert.Equal(stars - 1, Controller.GetCurrency(SoftCurrencyType.Stars));
		Application.Quit();

		// A restart on the same save folder checks that the gate's building state and its link to
		// the quest come back from storage.
		Game.Start(save);
		Building gate = Controller.Locations.GetBuildingByName("Gate");
		// A few steps let the restored gate take its quest as Parent before the comparison.
		Player.Run(5);
		Assert.Equal(Quest("Q1_Gate"), gate.Parent);
		Assert.Equal(Building.State.Building, gate.CurrentState);
		Assert.True(Quest("Q1_Gate").GetRemainingTime() > 0);
		OpenJournal(save, false);
		// The same button, now on a quest under construction, leads to the speed-up popup.
		// Accepting it ends the build, so the gate waits for its button.
		Click("questJournal/questsContainer/elementTemplate(Clone)/button");
		Click("SpeedUpPopup/AcceptButton");
		Assert.Equal(Building.State.WaitingForButton, gate.CurrentState);
		// A zero-length drag at the gate's screen point acts as a tap on the waiting gate, and the
		// next assert shows that it completes the quest.
		HostInput.Drag(new Vector3(540f, 1367f), new Vector3(540f, 1367f), 0);
		Assert.Equal(Assets.Scripts.Quests.Quest.State.Complete, Quest("Q1_Gate").Status);
		// Stopping the running actions lets OpenJournal's wait for an idle action manager end.
		ActionManager.Instance.Stop();
		OpenJournal(save, false);
		// Once the gate is complete, the day's closing quest takes its place in the list.
		Assert.True(Listed("Q1_DayEnd") && !Listed("Q1_Gate"));
	}

	[Fact]
	public void TheDaysLastQuestGivesTheDayRewardAndTheChaptersEndItsReward()
	{
		OpenJournal(Game.NewSaveFolder());
		Journal.CloseWindow();
		// Setting statuses directly skips building the gate, so the journal offers the day's last
		// quest.
		Quest("Q1_Gate").Status = Assets.Scripts.Quests.Quest.State.Complete;
		Quest("Q1_DayEnd").Status = Assets.Scripts.Quests.Quest.State.Available;
		OpenJournal(null, false);
		int coins = Controller.GetCoins();
		Click("questJournal/questsContainer/elementTemplate(Clone)/button");
		Game.Click("TakeDayRewardButton");
		Player.Run(30);
		// The day reward is 100 coins, and the chapter moves on to day 2.
		Assert.Equal(coins + 100, Controller.GetCoins());
		Assert.Equal(2, MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().CurrentDayId);

		OpenJournal(null, false);
		Click("questJournal/questsContainer/elementTemplate(Clone)/button");
		Game.Click("SkipChapterShareButton");
		Game.Click("TakeChapterRewardButton");
		Player.Run(30);
		// 600 above the baseline means the chapter reward added 500 on top of the day's 100.
		Assert.Equal(coins + 600, Controller.GetCoins());
		Assert.True(MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().IsCompleted());
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void TheTabsShowOnePageAndTheAreaTabListsTheUnlockedAreasQuests()
	{
		OpenJournal(Game.NewSaveFolder());
		Controller.Journal.UnlockAnimalArea("Lions");
		Controller.AddCurrency(1, SoftCurrencyType.Stars);
		// Switching to the areas tab hides the quest page, so only one page shows.
		Click("tabs/AreasTab");
		Assert.False(Journal.questJournal.gameObject.activeInHierarchy);
		Click("_areas/elementTemplate(Clone)/AreaButton");
		// The area page lists the unlocked Lions area's quest and not the chapter's gate quest.
		Assert.True(Listed("Lions_1") && !Listed("Q1_Gate"));
		Click("_areas/animalJournal/questsContainer/elementTemplate(Clone)/button");
		Assert.True(Player.RunUntil(() => Quest("Lions_1").Status == Assets.Scripts.Quests.Quest.State.Complete, 600));
		OpenJournal(null, false);
		Assert.False(Listed("Lions_1"));
		// Back on the quests tab, the chapter's gate quest is listed again.
		Click("tabs/QuestsTab");
		Assert.True(Listed("Q1_Gate"));
		Assert.Empty(Game.Errors);
	}
}
