/*
 * Finishes once the player has spent movesCount moves since Wait began; for example, starting at
 * 20 with movesCount 1, it ends when moves drop to 19.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public class FUEWaitUntilMoveCondition : FUECondition
    {
        [SerializeField] 
        protected int movesCount = 1;
        public override System.Collections.IEnumerator Wait()
        {
            isFinished = false;
            int startMovesCount = SessionAssistant.MovesCount;
            yield return new WaitWhile(() =>
            {
                return startMovesCount - SessionAssistant.MovesCount < movesCount;
            });
            isFinished = true;
        }
    }
}
