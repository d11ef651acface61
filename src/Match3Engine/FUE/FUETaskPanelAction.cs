/*
 * Highlights the task panel in a tutorial step. PlayAction disables HUD buttons, gets the panel
 * position from the step data and shows the mask, the popup and the additional items there without
 * waiting. The serialized click condition returned by GetActionFinishCondition ends the step.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUETaskPanelAction : FUEShowUIAction
    {
        [SerializeField] protected FUESearchTaskPanelStepData data;

        [SerializeField] protected FUEWaitUntilClickCondition condition;

        public override IEnumerator PlayAction()
        {
            HUDController.DisableButtons();
            var position = data.GetPosition();

            float scale = data.GetScale();

            // With a step scale of 0.8 the last mask arguments become 1.6 and 0.8.
            ShowMask(data.maskProperties, position, 0, 1f, 2f * scale, scale, 1f);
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
