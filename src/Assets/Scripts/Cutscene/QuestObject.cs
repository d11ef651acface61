using System.Collections.Generic;
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// A cutscene asset: named stages of action nodes that ActionManager runs one after another.
    /// </summary>
    public class QuestObject : ScriptableObject
    {
        public List<ActionStageNode> stages = new List<ActionStageNode>();

        /// <summary>
        /// One quest-owned stage per enabled stage node, in order. With clone set, every stage gets
        /// its own copies of the nodes, so the asset can run again while a copy is running.
        /// </summary>
        public List<ActionStage> CreateStages(Quest quest, bool clone)
        {
            List<ActionStage> result = new List<ActionStage>();
            for (int i = 0; i < stages.Count; i++)
            {
                ActionStageNode stageNode = stages[i];
                if (stageNode == null || !stageNode.enable)
                    continue;

                ActionStage stage = new ActionStage();
                stage.Name = stageNode.stageName;
                stage.xmlName = name;
                stage.Owner = ActionStage.StageType.Quest;
                stage.ParentQuest = quest;
                stageNode.SetActions(stage);
                result.Add(clone ? stage.Duplicate(true) : stage);
            }
            return result;
        }
    }
}
