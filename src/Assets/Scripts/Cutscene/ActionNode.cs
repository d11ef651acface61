using System;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// A step of an action stage. The stage starts Waiting nodes in order, updates running ones and
    /// drops Completed ones. A node flagged DoNotWaitForFinish runs detached, so the next node
    /// starts without waiting for it.
    /// </summary>
    [Serializable]
    public abstract class ActionNode : Node
    {
        public enum State
        {
            Waiting,
            Running,
            RunningDetached,
            Completed
        }

        public bool DoNotWaitForFinish;

        [NonSerialized]
        public ActionStage ParentStage;

        [NonSerialized]
        private State _currentState = State.Waiting;

        public State CurrentState
        {
            get { return _currentState; }
            set { _currentState = value; }
        }

        /// <summary>
        /// The quest of the stage that runs this node; null outside a stage.
        /// </summary>
        public Quest ParentQuest
        {
            get { return ParentStage != null ? ParentStage.ParentQuest : null; }
        }

        public virtual void Start()
        {
            _currentState = DoNotWaitForFinish ? State.RunningDetached : State.Running;
        }

        public virtual void Update()
        {
        }

        public virtual void Finish()
        {
            _currentState = State.Completed;
        }

        /// <summary>
        /// Called instead of Start and Finish when the node is skipped; subclasses apply the
        /// lasting part of their effect here.
        /// </summary>
        public virtual void ForceFinish()
        {
            _currentState = State.Completed;
        }

        public bool isRunning()
        {
            return _currentState == State.Running || _currentState == State.RunningDetached;
        }

        public bool IsCompleted()
        {
            return _currentState == State.Completed;
        }
    }
}
