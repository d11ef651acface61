/*
 * Focuses the tutorial on a UI element found by anchor id. PlayAction disables HUD buttons, gets
 * the position from the anchor step data and shows the mask, the popup and the additional items in
 * one pass, yielding nothing. The serialized click condition returned by GetActionFinishCondition
 * ends the step.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowUIByAnchorAction : FUEShowUIAction
    {
        [SerializeField] protected FUESearchAnchorStepData data;

        [SerializeField] protected FUEWaitUntilClickCondition condition;

        public override IEnumerator PlayAction()
        {
            HUDController.DisableButtons();
            var position = data.GetPosition();

            float scale = data.GetScale();
            // The fourth argument comes from maskProperties.opacity, where sibling actions pass a
            // constant 1.
            ShowMask(data.maskProperties, position, 0f, data.maskProperties.opacity, 2f * scale, scale, 1f);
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
