/*
 * A step with no data and an empty action that only prepares the scene: it turns every collider
 * on, hides hints and disables the HUD buttons, then ends after the serialized timed wait.
 */
using System.Collections;
using UnityEngine;

namespace Match3Engine.FUE
{
    public class FUELockExitAction : FUEAction
    {
        [SerializeField]
        protected FUEWaitForSecondsCondition condition;
        public override FUEBaseStepData GetActionData()
        {
            return null;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }

        public override IEnumerator PlayAction()
        {
            yield break;
        }

        public override void SetSceneBeforAction()
        {
            SetAllColliders(true);
            SessionAssistant.main.showHint = false;
            HUDController.DisableButtons();
        }
    }
}
