using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;

public class CutsceneTests
{
	static ActionManager Actions => ActionManager.Instance;

	[Fact]
	public void ClaimingTheGatePlaysItsFinishToTheEnd()
	{
		Game.Start(Game.NewSaveFolder());
		GameController game = MonoSingleton<GameController>.Instance;
		Assert.True(Player.RunUntil(() => !Actions.IsRunning, 1000), "the arrival did not end");
		game.AddRewardCurrency(1, SoftCurrencyType.Stars);
		Quest gate = MonoSingleton<QuestSystem>.Instance.GetQuestByName("Q1_Gate");
		Assert.True(gate.TryStart());
		Assert.True(Player.RunUntil(() => !Actions.IsRunning, 600) && gate.SkipTimer(), "the build did not start");
		int coins = game.GetCoins();
		Player.Frame();
		game.Locations.GetBuildingByName("Gate").OnBuildingClick();

		Assert.True(Player.RunUntil(() => Game.Window("GameUI").GetComponentInChildren<UIDialogueBubble>() is var b && b && b.dialogueTextElement.text == "Q1_Gate.Done", 30), "no bubble");
		Assert.True(Player.RunUntil(() => Game.IsActive("DialogueAcceptButton"), 300), "no dialogue");
		Player.Run(30);
		Game.Click("DialogueAcceptButton");
		UICharacterDialogueWindow dialogue = (UICharacterDialogueWindow)Game.Window("CharacterDialogue");
		Assert.True(Player.RunUntil(() => dialogue.dialogueTextElement.text == "Q1_GateFinish.Text2", 300), "the line did not advance");
		Game.Click("SkipButton");
		Assert.True(Player.RunUntil(() => Game.IsActive("SkipShareButton"), 60), "no area reward");
		Assert.True(game.Journal.GetAnimalArea("Lions").Unlocked);
		Game.Click("SkipShareButton");
		Game.Click("TakeRewardButton");
		Assert.True(Player.RunUntil(() => !Actions.IsRunning && Game.Window("AreaRewardPopup").IsWindowCompletelyClosed(), 100));
		Assert.Equal(coins + 50, game.GetCoins());
		Assert.Equal(Quest.State.Complete, gate.Status);
		Game.Click("Match3Button");
		Assert.True(Game.Window("TasksForLevel").IsWindowVisible(), "the level button stays refused");
		Assert.Empty(Game.Errors);
	}
}
