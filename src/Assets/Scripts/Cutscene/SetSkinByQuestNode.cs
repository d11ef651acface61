/*
 * Applies a skin to each listed character whose linked quest is complete, then finishes at once. A
 * forced finish reruns Start, so the skins match quest state even when the node is skipped.
 */
using System.Collections.Generic;
using Assets.Scripts.Quests;
using CharacterSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Cutscene
{
	/// <summary>
	/// Holds one rule: questId is looked up by quest name, and skinName goes to characterName only
	/// when that quest is complete.
	/// </summary>
	[System.Serializable]
	public class SkinQuestData
	{
		public string characterName;
		public string skinName;
		public string questId;
	}

	[System.Serializable]
	[NodeGroup("Character")]
	public class SetSkinByQuestNode : ActionNode
	{
		public List<SkinQuestData> skinDatas = new List<SkinQuestData>(); 
		public SetSkinByQuestNode()
		{
		}

		public override void Start()
		{
			base.Start();
			foreach (var skinData in skinDatas)
			{
				BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(skinData.characterName);
				Quest quest = MonoSingleton<QuestSystem>.Instance.GetQuestByName(skinData.questId);
				if (quest.Status == Quest.State.Complete)
				{
					character.SetSkin(skinData.skinName);
				}
			}
			Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			Start();
		}
	}
}
