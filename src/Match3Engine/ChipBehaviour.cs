/*
 * Abstract MonoBehaviour base exposing a priority, a stop-dispatch flag and the chip it belongs
 * to.
 */
using UnityEngine;

namespace Match3Engine
{
    public abstract class ChipBehaviour : MonoBehaviour
    {
        public virtual int Priority
        {
            get;
            protected set;
        }
        
        public virtual bool StopDispatch
        {
            get;
            protected set;
        }

        public abstract Chip GetChip();
    }
}
