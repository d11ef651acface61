/*
 * Condition that is true when a quest with id NextQuestName is among the available quests of the
 * current chapter's current day.
 */
using System.Collections.Generic;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    [NodeGroup("Old")]
    internal class NextQuestConditionNode : ConditionNode
    {
        public string NextQuestName = string.Empty;

        public override void Update()
        {
            List<Quest> quests = QuestSystem.Instance.GetCurrentChapter().GetCurrentDay().GetAvailableQuests();
            // The state is reset to false first, so an earlier true result does not persist once
            // the quest is gone.
            this._state = false;
            foreach (Quest quest in quests)
            {
                if (quest.Id == NextQuestName)
                {
                    this._state = true;
                }
            }
        }
    }
}
