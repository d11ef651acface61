/*
 * Quest container, marked obsolete, that adds one quest element per available quest group from its
 * pack, passing the animation flag through to each.
 */
using UnityEngine;
using Assets.Scripts.Quests;
using Assets.Scripts.Quests.Elements;

[System.Obsolete("Окно больше не используется, так-как в журнале одна вкладка для всех квестов.")]
public class UIAnimalQuestsContainer : UIQuestsContainer
{
	public override void AddAvalailableQuests(bool needAnimation)
	{
		_availableQuests = QuestPack.GetAvailableQuestGroups();
		foreach (var questGroup in _availableQuests)
		{
			AddQuestElement(questGroup, needAnimation);
		}
	}
}
