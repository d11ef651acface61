/*
 * A condition whose Wait ends at once, so any step using it finishes immediately.
 */
using System;
using System.Collections;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUEEmptyCondition : FUECondition
    {
        public override IEnumerator Wait()
        {
            yield break;
        }
    }
}
