using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// A check gating a stage, a pack or an item. Most conditions compute _state in Update, so
    /// callers update a condition before reading GetState.
    /// </summary>
    [Serializable]
    public abstract class ConditionNode : Node
    {
        [NonSerialized]
        public ActionStage ParentStage;

        protected bool _state;

        public virtual void Update()
        {
        }

        public virtual bool GetState()
        {
            return _state;
        }
    }
}
