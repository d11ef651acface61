/*
 * Base class for a pack of quests read from XML. Subclasses implement ReadXml and ReadQuests and
 * register each parsed quest through AddQuest, which indexes it by id and files it into a
 * QuestGroup keyed by its group id, creating the group on first use. The query methods filter
 * these two dictionaries by quest status. Available and Building both count as available, and
 * Complete counts as done. RunZeroQuests starts autostart quests that are Available, while Update
 * ticks only quests in the Building state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

namespace Assets.Scripts.Quests
{
    public abstract class BaseQuestPack
    {
        public string Id;
        public string Name = string.Empty;

        public Dictionary<string, Quest> Quests = new Dictionary<string, Quest>();
        public Dictionary<string, QuestGroup> QuestGroups = new Dictionary<string, QuestGroup>();

        /// <summary>
        /// Creates a pack of the concrete type through its parameterless constructor and lets that
        /// subclass's ReadXml consume the reader.
        /// </summary>
        public static T Create<T>(XmlReader reader) where T : BaseQuestPack, new()
        {
            T questPack = new T();

            questPack.ReadXml(reader);

            return questPack;
        }

        public abstract void ReadXml(XmlReader reader);
        public abstract void ReadQuests(XmlReader reader);

        public virtual string GetTextId()
        {
            return Id;
        }

        public List<Quest> GetAvailableQuests()
        {
            List<Quest> result = new List<Quest>();

            foreach (Quest value in Quests.Values)
            {
                // Building quests are included alongside Available ones, and
                // GetAvailableQuestsCount and AnyAvailableQuest apply the same test.
                if (value.Status == Quest.State.Available || value.Status == Quest.State.Building)
                {
                    result.Add(value);
                }
            }

            return result;
        }

        public int GetAvailableQuestsCount()
        {
            int count = 0;

            foreach (Quest value in Quests.Values)
            {
                if (value.Status == Quest.State.Available || value.Status == Quest.State.Building)
                {
                    count++;
                }
            }

            return count;
        }

        public bool AnyAvailableQuest()
        {
            return Quests.Values.Any((q) => q.Status == Quest.State.Available || q.Status == Quest.State.Building);
        }

        public bool AllLockedQuests()
        {
            // All returns true for an empty collection, so a pack with no quests counts as fully
            // locked.
            return Quests.Values.All(q => q.Status == Quest.State.Locked);
        }

        public virtual List<QuestGroup> GetAvailableQuestGroups()
        {
            List<QuestGroup> result = new List<QuestGroup>();
            foreach (QuestGroup questGroup in QuestGroups.Values)
            {
                // A group counts as available when it yields an available quest.
                // GetCompletedQuestGroups below uses the opposite test.
                if (questGroup.GetAvalailableQuest() != null)
                {
                    result.Add(questGroup);
                }
            }

            return result;
        }

        public List<Quest> GetCompletedQuests()
        {
            List<Quest> result = new List<Quest>();

            foreach (Quest value in Quests.Values)
            {
                if (value.Status == Quest.State.Complete)
                {
                    result.Add(value);
                }
            }

            return result;
        }

        public List<QuestGroup> GetCompletedQuestGroups()
        {
            List<QuestGroup> result = new List<QuestGroup>();

            foreach (QuestGroup questGroup in QuestGroups.Values)
            {
                if (questGroup.GetAvalailableQuest() == null)
                {
                    result.Add(questGroup);
                }
            }

            return result;
        }

        public void RunZeroQuests()
        {
            foreach (Quest value in Quests.Values)
            {
                // Only Available quests flagged Autostart are started. Locked, Building and
                // Complete quests are left alone.
                if (value.Status == Quest.State.Available)
                {
                    if (value.Autostart)
                    {
                        value.Start();
                    }
                }
            }
        }

        public void Update()
        {
            foreach (KeyValuePair<string, Quest> quest in Quests)
            {
                if (quest.Value.Status == Quest.State.Building)
                {
                    quest.Value.Update();
                }
            }
        }

        public int GetTotalQuestsCount()
        {
            return Quests.Count;
        }

        public int GetCompletedQuestsCount()
        {
            return Quests.Count(x => x.Value.Status == Quest.State.Complete);
        }

        protected void AddQuest(Quest quest)
        {
            // Dictionary.Add throws on a duplicate quest id, so ids must be unique within a pack.
            // When that happens, the quest is not added to any group either.
            Quests.Add(quest.Id, quest);

            string groupId = quest.GroupId;

            if (!QuestGroups.ContainsKey(groupId))
            {
                // The group takes its pack reference from the first quest seen with that group id.
                QuestGroups.Add(groupId, new QuestGroup(groupId, quest.QuestPack));
            }

            QuestGroups[groupId].AddQuest(quest);
        }
    }
}
