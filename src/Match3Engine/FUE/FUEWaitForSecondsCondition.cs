/*
 * A condition that finishes after waiting the serialized number of seconds in scaled game time.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUEWaitForSecondsCondition : FUECondition
    {
        public float time;

        public override IEnumerator Wait()
        {
            yield return new WaitForSeconds(time);
        }
    }
}
