/*
 * A base component for one level sub-goal. It keeps playing, complete, failed and finished flags,
 * which subclasses set through the protected fields and may override through the virtual
 * properties. Initialize only turns playing back on. ResetAll clears the three outcome flags and
 * stops every coroutine on this component. MainRoutine is an empty hook that subclasses can
 * override.
 */
using System.Collections;
using UnityEngine;

namespace Match3Engine
{
    public class LevelMiniLogic : MonoBehaviour
    {
        protected bool _complete = false;
        protected bool _failed = false;
        protected bool _finished = false;
        protected bool _playing = true;

        public virtual bool IsPlaying { get { return _playing; } }
        public virtual bool IsComplete { get { return _complete; } }
        public virtual bool IsFailed { get { return _failed; } }
        public virtual bool IsFinished { get { return _finished; } }

        public virtual void Initialize(Match3Level.FieldData fd)
        {
            _playing = true;
        }

        public virtual void ResetAll()
        {
            _playing = true;
            _complete = false;
            _failed = false;
            _finished = false;
            StopAllCoroutines();
        }

        protected virtual IEnumerator MainRoutine()
        {
            yield break;
        }
    }
}
