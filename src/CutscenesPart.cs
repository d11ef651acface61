/*
 * Plays level-gated cutscenes for an event that has a LevelEventPart. OnInit finds that part and
 * checks the stored match-3 progress. Each UpdateEvent checks the level just completed through
 * LevelLoadController, but only for the same key and type. Each path plays at most one cutscene
 * per call: the first in list order whose level is below the reached level and that is not yet
 * viewed. Viewed flags persist as list indices in the save record.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Quests;
using Match3Engine;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class CutscenesPart : EventPart
{
    /// <summary>
    /// Null when the event has no LevelEventPart, which turns both cutscene checks into no-ops.
    /// </summary>
    [NonSerialized]
    protected LevelEventPart m_LevelPart;

    [Serializable]
    public class CutSceneData
    {
        public Assets.Scripts.Cutscene.QuestObject cutScene;
        public int level;
        [NonSerialized]
        private bool m_Viewed;
        
        public bool Viewed
        {
            get
            {
                return m_Viewed;
            }
            set
            {
                m_Viewed = value;
            }
        }
    }

    public List<CutSceneData> cutScenesData = new List<CutSceneData>();

    public override void OnInit()
    {
        m_LevelPart = EventItem.GetPart<LevelEventPart>();
        TryStartCutScenesOnStart();
    }

    public override void UpdateEvent()
    {
        base.UpdateEvent();
        
        TryStartCutScenes();
    }

    public virtual void TryStartCutScenesOnStart()
    {
        if (m_LevelPart == null)
        {
            return;
        }
        
        AdditionalMatch3Data m_Match3Data = m_LevelPart.match3Data;
        AdditionalMatch3Data childMatch3Data = MonoSingleton<GameController>.Instance.GetMatch3Data(m_Match3Data.key, m_Match3Data.type);
        // One is subtracted from the stored level. A stored level of 5 gives 4, so a cutscene set
        // for level 3 qualifies and one set for level 4 does not.
        var level = childMatch3Data.level - 1;
        for (int i = 0; i < cutScenesData.Count; i++)
        {
            CutSceneData cutScene = cutScenesData[i];
            if (cutScene.level < level && !cutScene.Viewed)
            {
                Assets.Scripts.Cutscene.ActionManager.Instance.PlayQuestObject(cutScene.cutScene, new Quest(), true);
                cutScene.Viewed = true;
                // Returning after the first match leaves any other eligible cutscenes for later
                // calls.
                return;
            }
        }
    }

    public virtual void TryStartCutScenes()
    {
        if (m_LevelPart == null)
        {
            return;
        }
        var isCompleted = false;
        isCompleted = LevelLoadController.Completed;
        // Nothing plays until a level has been completed.
        if (!isCompleted)
        {
            return;
        }
        
        var m_Match3Data = m_LevelPart.match3Data;

        var childType = LevelLoadController.Match3Type;
        var childKey = LevelLoadController.LevelKey;
        var level = LevelLoadController.CurrentLevel;

        // Completions for other match-3 keys or types are ignored.
        if (m_Match3Data.key == childKey && m_Match3Data.type == childType)
        {
            for (int i = 0; i < cutScenesData.Count; i++)
            {
                CutSceneData cutScene = cutScenesData[i];
                // Unlike the start check, the current level is used without subtracting one. At
                // level 4, a cutscene set for level 3 plays.
                if (cutScene.level < level && !cutScene.Viewed)
                {
                    Assets.Scripts.Cutscene.ActionManager.Instance.PlayQuestObject(cutScene.cutScene, new Quest(), true);
                    cutScene.Viewed = true;
                    return;
                }
            }
        }
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);
        
        for (int i = 0; i < cutScenesData.Count; i++)
        {
            // A cutscene counts as viewed when its list index appears in the saved list, so
            // reordering cutScenesData changes which ones are treated as seen.
            int number = sEvent.cutscenes.FindIndex(x => x == i);
            bool viewed = number != -1;

            cutScenesData[i].Viewed = viewed;
        }
    }

    public override void Save(EventData.SEvent sEvent)
    {
        // The list is rebuilt from scratch so it holds exactly the indices viewed now.
        sEvent.cutscenes.Clear();

        for (int i = 0; i < cutScenesData.Count; i++)
        {
            if (cutScenesData[i].Viewed)
            {
                sEvent.cutscenes.Add(i);
            }
        }

        base.Save(sEvent);
    }
}
