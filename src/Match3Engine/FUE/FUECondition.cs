using System;
using System.Collections;

namespace Match3Engine.FUE
{
    /// <summary>
    /// What ends a tutorial step; Wait runs until it is met.
    /// </summary>
    [Serializable]
    public abstract class FUECondition
    {
        protected bool isFinished;

        public bool IsFinished
        {
            get { return isFinished; }
        }

        public abstract IEnumerator Wait();
    }
}
