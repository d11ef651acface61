using System;
using System.Collections;
using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// Ends with the player's next tap (a press that starts after the step is shown).
    /// </summary>
    [Serializable]
    public class FUEWaitUntilClickCondition : FUECondition
    {
        public override IEnumerator Wait()
        {
            isFinished = false;
            yield return null;
            yield return new WaitUntil(() => Input.GetMouseButtonDown(0) || (0 < Input.touchCount && Input.GetTouch(0).phase == TouchPhase.Began));
            isFinished = true;
        }
    }
}
