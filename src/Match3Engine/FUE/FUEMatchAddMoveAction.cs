/*
 * Lowers the displayed move count before restoring the scene. For example, 20 real moves with
 * deltaMovesCount 5 shows 15, while the real count stays 20.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEMatchAddMoveAction : FUEMatchSlotsAction
    {
        public int deltaMovesCount;

        public override IEnumerator SetSceneDefault(float delay)
        {
            yield return new WaitForSeconds(0.1f);
            HUDController.SetMovesCount(SessionAssistant.MovesCount - deltaMovesCount);
            yield return base.SetSceneDefault(delay);
        }
    }
}
