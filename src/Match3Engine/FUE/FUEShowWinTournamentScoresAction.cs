/*
 * Tutorial step for the level-complete screen. SetSceneBeforAction turns on all colliders and
 * session hints and disables HUD buttons. PlayAction waits for the LevelComplete window to open
 * fully, hides Alice, disables buttons again, and centres the mask, the popup and the additional
 * items on the window's event panel. The serialized click condition ends the step.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;
using Match3Engine.FUE;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowWinTournamentScoresAction : FUEShowUIAction
    {
        [SerializeField] protected FUESearchWinTournamentScoresStepData data;

        [SerializeField] protected FUEWaitUntilClickCondition condition;

        public override void SetSceneBeforAction()
        {
            SetAllColliders(true);
            SessionAssistant.main.showHint = true;
            HUDController.DisableButtons();
        }

        public override IEnumerator PlayAction()
        {
            var completeWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UILevelCompleteWindow>("LevelComplete");
            // Waiting first means GetPosition reads the event panel from a fully opened window
            // rather than one that is still opening.
            yield return new WaitUntil(() => completeWindow.IsWindowCompletelyOpen());

            HUDController.HideAlice(true);
            HUDController.DisableButtons();

            float scale = data.GetScale();
            // The position is taken from the event child window's rect centre via the step data.
            Vector2 position = data.GetPosition();
            // A step scale of 1 gives mask arguments 2 and 1.
            ShowMask(data.maskProperties, position, 0f, 1f, 2f * scale, scale, 1f);
            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey, data.popupAdditionalIcons);
            ShowAdditionalItems();

            yield break;
        }

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }
    }
}
