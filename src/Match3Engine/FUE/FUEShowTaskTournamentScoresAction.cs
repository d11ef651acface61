/*
 * Points the tutorial at the event panel inside the match-3 window. PlayAction disables HUD
 * buttons and waits until the HUD progress panel stops animating. It then reads the panel centre
 * from the step data and shows the mask, the popup and the additional items there. The serialized
 * click condition ends the step.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowTaskTournamentScoresAction : FUEShowUIAction
    {
        [SerializeField] protected FUESearchTaskTournamentScoresStepData data;

        [SerializeField] protected FUEWaitUntilClickCondition condition;

        public override IEnumerator PlayAction()
        {
            HUDController.DisableButtons();
            // Polled every frame, so the focus position is read only after the progress panel
            // animation has finished.
            yield return new WaitUntil(() => !MonoSingleton<HUDController>.Instance.ProgressPanelTrans.IsAnimationPlaying());
            Vector2 position = data.GetPosition();

            float scale = data.GetScale();
            // Scale 1.2 passes 2.4 and 1.2 as the last mask arguments; the third argument is 1
            // here, while sibling actions pass 0.
            ShowMask(data.maskProperties, position, 1, 1f, 2f * scale, scale, 1f);
            // Uses the first shown popup position, so that array must not be empty.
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
