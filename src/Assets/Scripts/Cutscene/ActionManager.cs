using System;
using System.Collections.Generic;
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Runs cutscenes: a queue of quest-owned action stages played one after another. When the
    /// queue runs empty the one-shot finish callbacks run, then OnQueueFinished is raised.
    /// </summary>
    public class ActionManager : MonoSingleton<ActionManager>
    {
        public static event Action OnQueueFinished;

        private static List<Action> s_FinishCallbacks = new List<Action>();

        private readonly List<ActionStage> _queue = new List<ActionStage>();

        public bool IsRunning { get; private set; }

        public bool IsPaused { get; private set; }

        /// <summary>
        /// Runs once, the next time the queue finishes.
        /// </summary>
        public static void AddOnFinishCallback(Action callback)
        {
            if (callback != null)
                s_FinishCallbacks.Add(callback);
        }

        public void ReadFromScriptableObject(QuestObject questObject, Quest quest, bool clone = false)
        {
            if (questObject == null)
            {
                Debug.LogError("ActionManager: cutscene asset is null");
                return;
            }
            _queue.AddRange(questObject.CreateStages(quest, clone));
        }

        /// <summary>
        /// Reads the cutscene asset named name from the folder path of the action assets.
        /// </summary>
        public void ReadFromScriptableObject(string path, string name, Quest quest, bool clone = false)
        {
            QuestObject questObject = MonoSingleton<AssetBundlesLoader>.Instance.GetActionAsset(path, name) as QuestObject;
            if (questObject == null)
            {
                Debug.LogErrorFormat("ActionManager: no cutscene {0}/{1}", path, name);
                return;
            }
            ReadFromScriptableObject(questObject, quest, clone);
        }

        public void PlayQuestObject(QuestObject questObject, Quest quest, bool clone)
        {
            ReadFromScriptableObject(questObject, quest, clone);
            DoStart();
        }

        /// <summary>
        /// Appends the node to the last queued stage, so it runs after everything read so far.
        /// </summary>
        public void AddNodeAtFinish(ActionNode node)
        {
            if (_queue.Count == 0)
            {
                ActionStage stage = new ActionStage();
                stage.Name = node.name;
                stage.Owner = ActionStage.StageType.Quest;
                _queue.Add(stage);
            }
            ActionStage last = _queue[_queue.Count - 1];
            node.CurrentState = ActionNode.State.Waiting;
            node.ParentStage = last;
            last.ActionQueue.Add(node);
        }

        /// <summary>
        /// Starts running the queue; the first stage starts on the next update.
        /// </summary>
        public void DoStart()
        {
            IsRunning = true;
        }

        public void Pause(bool isPause)
        {
            IsPaused = isPause;
        }

        /// <summary>
        /// Drops every queued stage. Running nodes are finished without their skip effects, and
        /// the finish callbacks are discarded unrun.
        /// </summary>
        public void Stop()
        {
            for (int i = 0; i < _queue.Count; i++)
            {
                if (_queue[i].IsRunning)
                    _queue[i].Stop();
            }
            _queue.Clear();
            s_FinishCallbacks.Clear();
            IsRunning = false;
        }

        /// <summary>
        /// Skips the rest of the cutscene: every queued node that has not finished is force-finished,
        /// which applies its lasting effects, and the queue then finishes as usual.
        /// </summary>
        public void SkipDialogActions()
        {
            if (!IsRunning)
                return;

            ActionStage[] stages = _queue.ToArray();
            for (int i = 0; i < stages.Length; i++)
            {
                ActionStage stage = stages[i];
                stage.ForceFinish();
                if (!stage.IsFinished)
                    stage.Stop();
            }
        }

        private void Update()
        {
            if (!IsRunning || IsPaused)
                return;

            while (_queue.Count > 0)
            {
                ActionStage stage = _queue[0];
                if (!stage.IsFinished && !stage.IsRunning && !stage.Start())
                    stage.IsFinished = true;

                if (stage.IsRunning)
                    stage.Update();

                if (!stage.IsFinished)
                    return;

                _queue.Remove(stage);
            }

            FinishQueue();
        }

        private void FinishQueue()
        {
            IsRunning = false;

            List<Action> callbacks = s_FinishCallbacks;
            s_FinishCallbacks = new List<Action>();
            for (int i = 0; i < callbacks.Count; i++)
                callbacks[i].SafeCall();

            EventHelper.SafeCall(OnQueueFinished);
        }
    }
}
