using System.Collections.Generic;
using System.IO;
using System.Xml;
using Assets.Scripts.Core;
using UnityEngine;

namespace Assets.Scripts.Quests
{
    /// <summary>
    /// Holds every quest of the game, read from the quests XML: the story chapters with their days,
    /// the animal area packs and the event packs. The current chapter and day follow from the quest
    /// statuses: they are the first ones with a quest left to complete.
    /// </summary>
    public class QuestSystem : MonoSingleton<QuestSystem>
    {
        public const string QUESTS_BUNDLE = "quests";
        public const string QUESTS_NAME = "Quests";

        public List<QuestChapter> Chapters = new List<QuestChapter>();
        public Dictionary<string, AnimalAreaPack> AnimalAreaPacks = new Dictionary<string, AnimalAreaPack>();
        public Dictionary<string, EventPack> EventPacks = new Dictionary<string, EventPack>();
        public Dictionary<string, Quest> AllQuests = new Dictionary<string, Quest>();

        public string CurrentChaperId
        {
            get { return GetCurrentChapter().Id; }
        }

        /// <summary>
        /// Reads the quests anew, so every quest starts from its initial status until the save is
        /// applied.
        /// </summary>
        public void Initialize()
        {
            Chapters.Clear();
            AnimalAreaPacks.Clear();
            EventPacks.Clear();
            AllQuests.Clear();

            TextAsset asset = GetQuestsData();
            if (asset == null)
                return;

            using (XmlReader reader = XmlReader.Create(new StringReader(asset.text)))
            {
                reader.MoveToContent();
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;

                    switch (reader.Name)
                    {
                        case "chapter":
                            Chapters.Add(QuestChapter.ReadXml(reader.ReadSubtree()));
                            break;
                        case "animalArea":
                            AnimalAreaPack areaPack = new AnimalAreaPack();
                            areaPack.ReadXml(reader.ReadSubtree());
                            AnimalAreaPacks.Add(areaPack.Id, areaPack);
                            break;
                        case "eventPack":
                            EventPack eventPack = new EventPack();
                            eventPack.ReadXml(reader.ReadSubtree());
                            EventPacks.Add(eventPack.Id, eventPack);
                            break;
                    }
                }
            }

            foreach (QuestChapter chapter in Chapters)
            {
                foreach (QuestDay day in chapter.Days)
                    AddQuests(day);
            }
            foreach (AnimalAreaPack areaPack in AnimalAreaPacks.Values)
                AddQuests(areaPack);
            foreach (EventPack eventPack in EventPacks.Values)
                AddQuests(eventPack);
        }

        /// <summary>
        /// The quests XML of the quests bundle; null, and logged, when it is missing.
        /// </summary>
        public static TextAsset GetQuestsData()
        {
            TextAsset asset = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<TextAsset>(QUESTS_BUNDLE, null, QUESTS_NAME, "xml");
            if (asset == null)
                Debug.LogError("Quests data not found: " + QUESTS_BUNDLE + "/" + QUESTS_NAME);
            return asset;
        }

        private void AddQuests(BaseQuestPack pack)
        {
            foreach (Quest quest in pack.Quests.Values)
                AllQuests.Add(quest.Id, quest);
        }

        public Quest GetQuestByName(string questName)
        {
            Quest quest;
            if (string.IsNullOrEmpty(questName) || !AllQuests.TryGetValue(questName, out quest))
                return null;
            return quest;
        }

        /// <summary>
        /// The first chapter with a quest left to complete; the last chapter once all are done.
        /// </summary>
        public QuestChapter GetCurrentChapter()
        {
            for (int i = 0; i < Chapters.Count; i++)
            {
                if (!Chapters[i].IsCompleted())
                    return Chapters[i];
            }
            return Chapters[Chapters.Count - 1];
        }

        public AnimalAreaPack GetAnimalAreaPack(string areaId)
        {
            AnimalAreaPack pack;
            AnimalAreaPacks.TryGetValue(areaId, out pack);
            return pack;
        }

        /// <summary>
        /// Fills quests with the open quests of the story's current day.
        /// </summary>
        public void GetAllAvailableQuests(ref List<Quest> quests)
        {
            quests.Clear();
            quests.AddRange(GetCurrentChapter().GetCurrentDay().GetAvailableQuests());
        }

        /// <summary>
        /// Starts the autostart quests of the current day and of the unlocked animal areas, and the
        /// event packs whose conditions hold.
        /// </summary>
        public void RunZeroQuests()
        {
            GetCurrentChapter().GetCurrentDay().RunZeroQuests();

            foreach (KeyValuePair<string, AnimalAreaPack> pair in AnimalAreaPacks)
            {
                JournalAnimalArea area = MonoSingleton<GameController>.Instance.Journal.GetAnimalArea(pair.Key);
                if (area != null && area.Unlocked)
                    pair.Value.RunZeroQuests();
            }

            foreach (EventPack eventPack in EventPacks.Values)
                eventPack.TryRunEventPack();
        }

        /// <summary>
        /// Called when the zoo scene is entered again: the build timers are ticked and the quests
        /// that became startable while away are run.
        /// </summary>
        public void UpdateFromLoadScene()
        {
            UpdateQuests();
            if (!MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.IsRunning)
                RunZeroQuests();
        }

        /// <summary>
        /// Moves the story on after a quest completes: the next day's autostart quests run, and a
        /// finished chapter switches the zoo to the next chapter's location.
        /// </summary>
        public void OnQuestCompleted(Quest quest)
        {
            GameController gameController = MonoSingleton<GameController>.Instance;
            QuestDay day = quest.ParentDay;

            if (day != null && day.IsCompleted())
            {
                QuestChapter nextChapter = GetCurrentChapter();
                if (nextChapter != day.ParentChapter)
                    gameController.OnChapterSwitch();
                nextChapter.GetCurrentDay().RunZeroQuests();
            }

            UINotificationController notifications = gameController.UINotificationController;
            if (notifications != null)
            {
                // The badge shows the open quests, so its count is replaced rather than added to.
                if (day != null)
                {
                    notifications.RemoveNotifier(UINotificationNames.Names.JournalNode, string.Empty);
                    notifications.AddNotifier(UINotificationNames.Names.JournalNode, GetCurrentChapter().GetCurrentDay().GetAvailableQuestsCount(), string.Empty);
                }
                else if (quest.QuestPack is AnimalAreaPack)
                {
                    notifications.RemoveNotifier(UINotificationNames.Names.AreasNode, quest.QuestPack.Id);
                    notifications.AddNotifier(UINotificationNames.Names.AreasNode, quest.QuestPack.GetAvailableQuestsCount(), quest.QuestPack.Id);
                }
            }

            if (MonoSingleton<StorageController>.HasInstance)
                MonoSingleton<StorageController>.Instance.SaveAll();
        }

        private void UpdateQuests()
        {
            foreach (QuestChapter chapter in Chapters)
            {
                foreach (QuestDay day in chapter.Days)
                    day.Update();
            }
            foreach (AnimalAreaPack areaPack in AnimalAreaPacks.Values)
                areaPack.Update();
            foreach (EventPack eventPack in EventPacks.Values)
                eventPack.Update();
        }

        private void Update()
        {
            UpdateQuests();
        }
    }
}
