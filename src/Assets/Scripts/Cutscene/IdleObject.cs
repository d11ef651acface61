/*
 * Turns an idle asset's weighted entries into character-owned action stages appended to a caller's
 * list. GetActionStages skips entries whose stage is missing or disabled. For each remaining entry
 * it builds a stage named after the entry, with the entry's weight as both current and base
 * weight. The stage node queues its actions on that stage, and the entry's non-null conditions are
 * attached after each is pointed at it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// A character's idle behaviour: stages picked at random by weight while their conditions hold.
    /// </summary>
    public class IdleObject : ScriptableObject
    {
        [Serializable]
        public class IdleStage
        {
            public ActionStageNode stage;
            public int weight = 1;
            public List<ConditionNode> conditions = new List<ConditionNode>();
        }

        public List<IdleStage> stages = new List<IdleStage>();

        /// <summary>
        /// Appends one character-owned stage per enabled entry. The stages share the asset's nodes.
        /// </summary>
        public void GetActionStages(ref List<ActionStage> actionStages)
        {
            for (int i = 0; i < stages.Count; i++)
            {
                IdleStage idleStage = stages[i];
                if (idleStage.stage == null || !idleStage.stage.enable)
                    continue;

                ActionStage stage = new ActionStage();
                stage.Name = idleStage.stage.stageName;
                // xmlName takes the asset's own name, so every stage built from one asset carries
                // the same xmlName.
                stage.xmlName = name;
                stage.Owner = ActionStage.StageType.Character;
                stage.Weight = idleStage.weight;
                stage.BaseWeight = idleStage.weight;
                idleStage.stage.SetActions(stage);
                for (int j = 0; j < idleStage.conditions.Count; j++)
                {
                    ConditionNode condition = idleStage.conditions[j];
                    if (condition == null)
                        continue;
                    // Conditions are the asset's shared objects, so each call overwrites
                    // ParentStage and a condition points at the stage built most recently.
                    condition.ParentStage = stage;
                    stage.Conditions.Add(condition);
                }
                actionStages.Add(stage);
            }
        }
    }
}
