using System;
using System.Collections.Generic;
using Assets.Scripts.Quests;

/// <summary>
/// Save section of the quests: each quest's status, the building of its build timer and the start
/// of that timer. The current
/// chapter follows from the statuses; currentChapter keeps its id for reports.
/// </summary>
[Serializable]
public class QuestData : BaseData
{
    [Serializable]
    public struct SQuest
    {
        public string id;
        public Quest.State status;
        public int startTime;
        public string timedBuilding;
    }

    public string currentChapter;

    public List<SQuest> quests = new List<SQuest>();

    public override void Update()
    {
        QuestSystem questSystem = MonoSingleton<QuestSystem>.Instance;
        quests.Clear();
        foreach (KeyValuePair<string, Quest> pair in questSystem.AllQuests)
        {
            quests.Add(new SQuest { id = pair.Key, status = pair.Value.Status, startTime = pair.Value.StartTime, timedBuilding = pair.Value.TimedBuilding });
        }
        if (questSystem.Chapters.Count > 0)
        {
            currentChapter = questSystem.CurrentChaperId;
        }
    }

    /// <summary>
    /// Quests the game no longer has are skipped; quests the save does not list keep their initial
    /// status.
    /// </summary>
    public override void Apply()
    {
        base.Apply();
        QuestSystem questSystem = MonoSingleton<QuestSystem>.Instance;
        foreach (SQuest saved in quests)
        {
            Quest quest = questSystem.GetQuestByName(saved.id);
            if (quest == null)
            {
                continue;
            }
            quest.Status = saved.status;
            quest.StartTime = saved.startTime;
            quest.TimedBuilding = saved.timedBuilding ?? string.Empty;
        }
    }
}
