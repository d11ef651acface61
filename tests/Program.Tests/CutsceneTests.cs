/*
 * Drives whole cutscenes through the game's action manager. Each test starts a game in a new save
 * folder and waits for the zoo's opening scene to end. It then feeds a hand-written node list to
 * Play, which wraps the list into a one-stage QuestObject through NodeAssetReader. After that the
 * test advances frames with Player, clicks UI by object name through Game, and checks the state
 * the nodes should leave behind. Every wait has a frame budget, so a stuck node fails an assertion
 * instead of hanging the run, and most tests end by requiring that Game.Errors stayed empty.
 */
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;

public class CutsceneTests
{
	/// <summary>
	/// Evaluated on every access rather than cached.
	/// </summary>
	static ActionManager Actions => ActionManager.Instance;

	/// <summary>From the zoo, once its opening scene has ended, plays a one-stage cutscene of these nodes.</summary>
	static void Play(string nodes)
	{
		// Waiting first means that a later !IsRunning refers to this cutscene alone, not to the
		// zoo's opening scene.
		Assert.True(Player.RunUntil(() => !Actions.IsRunning, 1000), "the zoo's scene did not end");
		// Single quotes in nodes become double quotes, so callers can write the JSON inside a
		// verbatim string; a single quote inside a value would be turned as well. For example,
		// Play("{ '$type': 'HideCutSceneNode' }") reads as stages[0].action = [ { "$type":
		// "HideCutSceneNode" } ]. The tests use $id and $ref so that one node in the list can
		// point at another.
		var cutscene = (QuestObject)NodeAssetReader.Read("{ \"$type\": \"QuestObject\", \"stages\": [ { \"$type\": \"ActionStageNode\", \"action\": [ " + nodes.Replace('\'', '"') + " ] } ] }");
		// A new, empty Quest is passed as the owner of the cutscene.
		Actions.PlayQuestObject(cutscene, new Quest(), false);
	}

	/// <summary>
	/// The budget defaults to 300 frames. A false result is also useful: Ends(60) returning false
	/// proves the cutscene is still waiting.
	/// </summary>
	static bool Ends(int frames = 300) => Player.RunUntil(() => !Actions.IsRunning, frames);

	/// <summary>
	/// Fetched again on every call, so it sees characters that nodes such as
	/// AddCharacterWithBoxNode have just added.
	/// </summary>
	static CharacterSystem.BaseCharacter Character(string name) => MonoSingleton<GameController>.Instance.GetCharacterByName(name, false);

	[Fact]
	public void WindowNodesWaitForThePlayer()
	{
		Game.Start(Game.NewSaveFolder());
		// Each window node blocks until the player answers it, so the test must click through them
		// in this order: accept the line, submit the name, take the reward. The last node then
		// waits on the window state of the journal that OpenJournalNode opened.
		Play(@"{ '$type': 'ShowCutSceneNode' },
			{ '$type': 'DialogueAnimationNode', 'dialogueObjectName': 'Keeper', 'type': 0, 'actionValue': 'Talk' },
			{ '$type': 'ChangeDialogueSpriteNode', 'dialogueObjectName': 'Keeper', 'spriteName': 'Keeper' },
			{ '$type': 'ShowTextNode', 'CharacterName': 'Keeper', 'Text': 'Test.Line' },
			{ '$type': 'PauseNode', 'WaitForAnyKey': true },
			{ '$type': 'HideCutSceneNode' },
			{ '$type': 'SetUserStringNode', 'inputStringKey': 'name', 'localizationTextKey': 'Test.AskName', 'characterLimit': 12 },
			{ '$type': 'OpenPopupNode', 'NameId': 'AreaRewardPopup' },
			{ '$type': 'OpenJournalNode' },
			{ '$type': 'WaitForWindowStateNode', 'm_WindowId': 'Journal', 'm_State': 2 }");
		Assert.True(Player.RunUntil(() => Game.IsActive("DialogueAcceptButton"), 300), "no dialogue line: " + string.Join("\n", Game.Errors));
		// Exactly one image must sit under the dialogue's imageRoot once the sprite change has
		// run.
		Assert.Equal(1, Object.FindObjectOfType<DialogueGameObject>().imageRoot.childCount);
		Player.Run(30);
		Game.Click("DialogueAcceptButton");
		Assert.True(Player.RunUntil(() => Game.IsActive("SubmitButton"), 100), "no name asked");
		Game.Click("SubmitButton");
		Assert.True(Player.RunUntil(() => Game.IsActive("TakeRewardButton"), 100), "no popup");
		Game.Click("TakeRewardButton");
		Assert.True(Ends(), "the window nodes did not end");
		// Nothing is typed into the prompt before SubmitButton, so the expected "Sam" is whatever
		// the running game supplies by itself.
		Assert.Equal("Sam", MonoSingleton<GameController>.Instance.GetUserInput("name"));
		Assert.True(Game.Window("Journal").IsWindowCompletelyOpen());
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void BuildingNodesActOnTheZoo()
	{
		Game.Start(Game.NewSaveFolder());
		GameController game = MonoSingleton<GameController>.Instance;
		// The InteractFindObjectNode names the PauseNode through $ref 'wait' in its skipNodes. A
		// tap on LionsEnclosure must therefore end the cutscene even though that PauseNode waits
		// for any key.
		Play(@"{ '$type': 'BuildingCraftStageNode', 'BuildingName': 'Gate', 'CraftStage': 'gate_painted' },
			{ '$type': 'InteractFindObjectNode', 'buildingNames': [ 'LionsEnclosure' ], 'Duration': -1, 'skipNodes': [ { '$ref': 'wait' } ] },
			{ '$id': 'wait', '$type': 'PauseNode', 'WaitForAnyKey': true }");
		// Still running after 60 frames proves the interact node is blocking before any tap.
		Assert.False(Ends(60), "the cutscene did not wait for the enclosure");
		Transform gate = game.Locations.GetBuildingByName("Gate").Object.craftRoot;
		// The craft stage node must have shown gate_painted and hidden gate_scaffold under the
		// gate's craftRoot.
		Assert.True(gate.Find("gate_painted").gameObject.activeSelf && !gate.Find("gate_scaffold").gameObject.activeSelf);
		// The click handler is called directly, with null event data, in place of a real tap.
		game.Locations.GetBuildingByName("LionsEnclosure").Object.buildingInteract.OnPointerClick(null);
		Assert.True(Ends(), "the enclosure's tap did not end the cutscene");
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void ConditionsWaitForTheKeepersSkin()
	{
		Game.Start(Game.NewSaveFolder());
		// The conditions node stands before SetSkinByQuestNode, which makes the winter skin that
		// the condition looks for. The test can only pass if later nodes run while the conditions
		// node waits, and if the met conditions then skip the key-press PauseNode.
		Play(@"{ '$type': 'SkipWithConditionsNode', 'Duration': -1, 'skipNodes': [ { '$ref': 'wait' } ], 'conditions': [
				{ '$type': 'CharacterSkinConditionNode', 'CharacterName': 'Keeper', 'SkinName': 'winter', 'Exists': true },
				{ '$type': 'CompleteQuestConditionNode', 'QuestName': 'Q1_Arrival', 'isComplete': true } ] },
			{ '$type': 'SetSkinByQuestNode', 'skinDatas': [ { 'characterName': 'Keeper', 'skinName': 'winter', 'questId': 'Q1_Arrival' } ] },
			{ '$id': 'wait', '$type': 'PauseNode', 'WaitForAnyKey': true }");
		Assert.True(Ends(), "the skin condition did not end the wait: " + string.Join("\n", Game.Errors));
		Assert.Equal("winter", Character("Keeper").skinManager.GetCurrentSkin().name);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void CharacterNodesRunToTheirEnd()
	{
		Game.Start(Game.NewSaveFolder());
		// The second SetParentCharacterNode, with parentType 1 and a position, must leave the
		// keeper without a parent by the end, as checked below.
		Play(@"{ '$type': 'AddCharacterWithBoxNode', 'boxName': 'SpawnBox', 'characterName': 'Lion', 'direction': -1, 'positionx': 3, 'positiony': 1 },
			{ '$type': 'SetParentCharacterNode', 'characterName': 'Keeper', 'parentCharacterName': 'Lion', 'attachPointIndex': 0, 'speed': 0.5 },
			{ '$type': 'CharacterChangeSkinNode', 'characterName': 'Keeper', 'skinName': 'winter' },
			{ '$type': 'AnimWithDirectionNode', 'CharacterName': 'Keeper', 'Animation': 'Wave', 'Time': 0.5, 'DirectionToLook': 4 },
			{ '$type': 'ShowBubbleIconsNode', 'CharacterName': 'Keeper', 'icons': [ 0, 2 ], 'Duration': 0.5 },
			{ '$type': 'ShowRandomBubbleTextNode', 'CharacterName': 'Keeper', 'TextKeys': [ 'Keeper.Hello' ], 'Duration': 0.5 },
			{ '$type': 'SetParentCharacterNode', 'characterName': 'Keeper', 'parentCharacterName': 'Lion', 'parentType': 1, 'position': { 'x': 1, 'y': 0, 'z': 1 } },
			{ '$type': 'GoToRandomPointNode', 'CharacterName': 'Lion', 'points': [ { 'x': 2, 'y': 0, 'z': 2 } ], 'Speed': 4 },
			{ '$type': 'GoToRandomNamedPointNode', 'CharacterName': 'Keeper', 'points': [ 'Fountain' ], 'Speed': 4 }");
		// Character("Lion") is tested first with Unity's object truth test, so Find never runs on
		// a lion that has not spawned yet.
		Assert.True(Player.RunUntil(() => Character("Lion") && Character("Keeper").transform.parent == Character("Lion").transform.Find("back"), 200), "the keeper did not get onto the lion");
		// The pattern is var b && b binds the found bubble and applies the Unity null test to it,
		// so a missing bubble reads as false instead of throwing.
		Assert.True(Player.RunUntil(() => Object.FindObjectOfType<UIIconsBubble>() is var b && b && b.icons[1].gameObject.activeSelf && !b.icons[2].gameObject.activeSelf, 200), "no icons bubble");
		Assert.True(Ends(), "the character nodes did not end: " + string.Join("\n", Game.Errors));
		Assert.Equal("winter", Character("Keeper").skinManager.GetCurrentSkin().name);
		Assert.Null(Character("Keeper").transform.parent);
		// Assert.Equal uses Vector3.Equals, which is exact, so the lion must end precisely on its
		// single given point.
		Assert.Equal(new Vector3(2, 0, 2), Character("Lion").transform.position);
		Assert.Equal(GameObject.Find("Fountain").transform.position, Character("Keeper").transform.position);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void ASkipInTheFrameAfterAMailArrivedDeliversItOnce()
	{
		Game.Start(Game.NewSaveFolder());
		Play(@"{ '$type': 'AddMailNode', 'mailName': 'WelcomeMail' },
			{ '$type': 'PauseNode', 'WaitForAnyKey': true }");
		// The count is taken before the mail arrives, so the final assertion proves the skip
		// delivered WelcomeMail exactly once rather than twice.
		int mails = MailManager.Instance.mails.Count;
		Assert.True(Player.RunUntil(() => MailManager.Instance.mails.Count > mails, 60), "no mail arrived");
		// The skip is made in the first frame after the count rose, while the PauseNode is still
		// waiting.
		Actions.SkipDialogActions();
		Assert.True(Ends(), "the skip did not end the cutscene");
		Assert.Equal(mails + 1, MailManager.Instance.mails.Count);
	}

	[Fact]
	public void ClaimingTheGatePlaysItsFinishToTheEnd()
	{
		Game.Start(Game.NewSaveFolder());
		GameController game = MonoSingleton<GameController>.Instance;
		// This test waits here itself because it plays the gate quest's own cutscenes instead of
		// going through Play.
		Assert.True(Player.RunUntil(() => !Actions.IsRunning, 1000), "the arrival did not end");
		game.AddRewardCurrency(1, SoftCurrencyType.Stars);
		Quest gate = MonoSingleton<QuestSystem>.Instance.GetQuestByName("Q1_Gate");
		Assert.True(gate.TryStart());
		// Thanks to &&, SkipTimer is only called once the start scene has ended, and its result
		// must also be true.
		Assert.True(Player.RunUntil(() => !Actions.IsRunning, 600) && gate.SkipTimer(), "the build did not start");
		// Coins are read here so the end can check that the claim added exactly 50.
		int coins = game.GetCoins();
		Player.Frame();
		game.Locations.GetBuildingByName("Gate").Object.buildingInteract.OnPointerClick(null);

		Assert.True(Player.RunUntil(() => Game.Window("GameUI").GetComponentInChildren<UIDialogueBubble>() is var b && b && b.dialogueTextElement.text == "Q1_Gate.Done", 30), "no bubble");
		Assert.True(Player.RunUntil(() => Game.IsActive("DialogueAcceptButton"), 300), "no dialogue");
		Player.Run(30);
		Game.Click("DialogueAcceptButton");
		UICharacterDialogueWindow dialogue = (UICharacterDialogueWindow)Game.Window("CharacterDialogue");
		Assert.True(Player.RunUntil(() => dialogue.dialogueTextElement.text == "Q1_GateFinish.Text2", 300), "the line did not advance");
		// The skip must jump over the remaining dialogue and still reach the area reward, with the
		// Lions area already unlocked when it shows.
		Game.Click("SkipButton");
		Assert.True(Player.RunUntil(() => Game.IsActive("SkipShareButton"), 60), "no area reward");
		Assert.True(game.Journal.GetAnimalArea("Lions").Unlocked);
		Game.Click("SkipShareButton");
		Game.Click("TakeRewardButton");
		// Last, the gate's first skin is chosen for free.
		Assert.True(Player.RunUntil(() => Game.Window("CustomizeBuilding").IsWindowVisible(), 100), "no customization");
		Assert.True(HostInput.Click("elementTemplate(Clone)/button"));
		Game.Click("acceptButton");
		// Coins are compared only after the cutscene is over and the reward popup has fully
		// closed, so every reward step is counted.
		Assert.True(Player.RunUntil(() => !Actions.IsRunning && Game.Window("AreaRewardPopup").IsWindowCompletelyClosed(), 100));
		Assert.Equal(coins + 50, game.GetCoins());
		Assert.Equal(Quest.State.Complete, gate.Status);
		Game.Click("Match3Button");
		// After the finish, Match3Button must open TasksForLevel; the failure message covers the
		// case where the button still refuses.
		Assert.True(Game.Window("TasksForLevel").IsWindowVisible(), "the level button stays refused");
		Assert.Empty(Game.Errors);
	}
}
