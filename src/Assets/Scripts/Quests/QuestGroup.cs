using System.Collections.Generic;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// A chain of quests sharing a group id, shown in the journal as one entry.
    /// </summary>
    public class QuestGroup
    {
        public string Id;
        public BaseQuestPack QuestPack;
        public List<Quest> Quests = new List<Quest>();

        public QuestGroup(string id, BaseQuestPack questPack)
        {
            Id = id;
            QuestPack = questPack;
        }

        public void AddQuest(Quest quest)
        {
            Quests.Add(quest);
        }

        /// <summary>
        /// The group's first Available or Building quest, or null when none is open.
        /// </summary>
        public Quest GetAvalailableQuest()
        {
            for (int i = 0; i < Quests.Count; i++)
            {
                Quest quest = Quests[i];
                if (quest.Status == Quest.State.Available || quest.Status == Quest.State.Building)
                    return quest;
            }
            return null;
        }
    }
}
