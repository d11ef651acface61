/*
 * Holds one stage of scripted actions: an ordered list of action nodes plus condition nodes that
 * gate it by weight. Owners score it with UpdateConditions, arm it with Start, then call Update
 * each frame. Update moves nodes from Waiting through Running to Completed and calls Stop once the
 * list is empty. Stop and ForceFinish end live nodes and clear the list, so a stopped stage cannot
 * start again until it is refilled.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    public class ActionStage
    {
        public enum StageType
        {
            Quest,
            Character,
            Final
        }

        public List<ActionNode> ActionQueue;
        public List<ConditionNode> Conditions;
        public Quest ParentQuest;
        public IActionOwner ActionOwner;
        public bool IsRunning;
        public bool IsFinished;
        public string Name;
        public string xmlName;
        public StageType Owner;
        /// <summary>
        /// UpdateConditions clamps BaseWeight to at most 10 and copies it into Weight, or sets
        /// Weight to 0 when a condition fails.
        /// </summary>
        public int BaseWeight;
        public int Weight;

        public ActionStage()
        {
            ActionQueue = new List<ActionNode>();
            Conditions = new List<ConditionNode>();
            IsRunning = false;
            IsFinished = false;
        }

        /// <summary>
        /// Resets this stage's nodes to Waiting first, then builds the copy. With clone false the
        /// copy shares the same node objects, and each node's ParentStage is repointed at the copy.
        /// Conditions, weights and xmlName are not copied here.
        /// </summary>
        public ActionStage Duplicate(bool clone = false)
        {
            Reset();
            ActionStage stage = new ActionStage();
            for (int i = 0; i < ActionQueue.Count; ++i)
            {
                ActionNode action = !clone ? ActionQueue[i] : ActionQueue[i].Clone() as ActionNode;
                action.ParentStage = stage;
                stage.ActionQueue.Add(action);
            }
            stage.ParentQuest = ParentQuest;
            stage.IsRunning = IsRunning;
            stage.IsFinished = IsFinished;
            stage.Name = Name;
            stage.Owner = Owner;
            stage.ActionOwner = ActionOwner;
            return stage;
        }

        /// <summary>
        /// Adds the conditions and both weights on top of Duplicate, with the same choice between
        /// sharing and cloning and the same ParentStage repointing.
        /// </summary>
        public ActionStage DuplicateWithConditions(bool clone = false)
        {
            ActionStage stage = Duplicate(clone);

            for (int i = 0; i < Conditions.Count; ++i)
            {
                ConditionNode condition = !clone ? Conditions[i] : Conditions[i].Clone() as ConditionNode;
                condition.ParentStage = stage;
                stage.Conditions.Add(condition);
            }
            stage.BaseWeight = BaseWeight;
            stage.Weight = Weight;

            return stage;
        }

        public void Reset()
        {
            for (int i = 0; i < ActionQueue.Count; ++i)
            {
                ActionQueue[i].CurrentState = ActionNode.State.Waiting;
            }
        }

        /// <summary>
        /// Refuses an empty stage, so one emptied by Stop or ForceFinish stays stopped. Quest-owned
        /// stages disable characters here, and Stop enables them again.
        /// </summary>
        public bool Start()
        {
            if (ActionQueue.Count > 0)
            {
                IsRunning = true;
                IsFinished = false;
                if (Owner == StageType.Quest)
                    GameController.Instance.DisableCharacters();
                return true;
            }
            return false;
        }

        public bool Stop()
        {
            if (ActionQueue.Count > 0)
            {
                for (int i = 0; i < ActionQueue.Count; ++i)
                {
                    if (ActionQueue[i].CurrentState == ActionNode.State.Running || ActionQueue[i].CurrentState == ActionNode.State.RunningDetached)
                        ActionQueue[i].Finish();
                }
            }
            ActionQueue.Clear();
            IsRunning = false;
            IsFinished = true;
            if (Owner == StageType.Quest)
                GameController.Instance.EnableCharacters();
            return true;
        }

        /// <summary>
        /// Unlike Stop, this leaves IsRunning and IsFinished alone; the next Update sees the empty
        /// list and calls Stop. Running nodes get Finish, and any other node not yet Completed,
        /// RunningDetached included, gets ForceFinish.
        /// </summary>
        public void ForceFinish()
        {
            if (ActionQueue.Count > 0)
            {
                for (int i = 0; i < ActionQueue.Count; ++i)
                {
                    if (ActionQueue[i].CurrentState == ActionNode.State.Running)
                        ActionQueue[i].Finish();
                    else if (ActionQueue[i].CurrentState != ActionNode.State.Completed)
                        ActionQueue[i].ForceFinish();
                }
            }
            ActionQueue.Clear();
        }

        public bool UpdateConditions()
        {
            // A BaseWeight below 1 fails at once and leaves Weight unchanged. Example: BaseWeight
            // 15 is clamped to 10 and Weight becomes 10. It stays 10 only if every condition
            // passes; the first failing one sets it to 0 and skips the rest.
            if (BaseWeight < 1)
                return false;

            if (BaseWeight > 10)
                BaseWeight = 10;
            
            Weight = BaseWeight;
            for (int j = 0; j < Conditions.Count; ++j)
            {
                ConditionNode condition = Conditions[j];
                condition.Update();
                if (!condition.GetState())
                {
                    Weight = 0;
                    return false;
                }
            }

            return true;
        }

        public void Update()
        {
            if (!IsRunning) return;

            bool isRunning = false;
            if (ActionQueue.Count == 0)
            {
                Stop();
                return;
            }

            for (int i = 0; i < ActionQueue.Count; ++i)
            {
                if (ActionQueue[i].isRunning())
                {
                    ActionQueue[i].Update();
                    if (ActionQueue[i].CurrentState == ActionNode.State.Running)
                        isRunning = true;
                }
            }

            for (int i = 0; i < ActionQueue.Count; ++i)
            {
                // At most one completed node is removed per call, and the return skips starting
                // anything this frame.
                if (ActionQueue[i].CurrentState == ActionNode.State.Completed)
                {
                    ActionQueue.RemoveAt(i);
                    return;
                }

                // A waiting node starts only when no node is in plain Running. If it is marked
                // DoNotWaitForFinish the loop goes on and starts the next waiting node too: with
                // [A (DoNotWaitForFinish), B] both waiting, one call starts both A and B.
                if (ActionQueue[i].CurrentState == ActionNode.State.Waiting && !isRunning)
                {
                    ActionQueue[i].Start();
                    if (ActionQueue.Count > 0 && !ActionQueue[i].DoNotWaitForFinish)
                        return;
                }
            }
        }
    }
}
