/*
 * Holds an ordered list of action nodes. SetActions resets each non-null node to Waiting, appends
 * it to the given stage's action queue and points the node back at that stage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    public class ActionStageNode : Node, IActionsContainer
    {
        public bool enable = true;
        public string stageName = "stage";
        public List<ActionNode> action = new List<ActionNode>();

        public void SetActions(ActionStage stage)
        {
            for (int i = 0; i < this.action.Count; i++)
            {
                ActionNode actionNode = this.action[i];
                // Null slots in the list are skipped, so they never reach the stage queue.
                if (actionNode != null)
                {
                    actionNode.CurrentState = ActionNode.State.Waiting;
                    stage.ActionQueue.Add(actionNode);
                    actionNode.ParentStage = stage;
                }
            }

        }
    }
}
