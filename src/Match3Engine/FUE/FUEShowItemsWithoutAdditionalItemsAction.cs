/*
 * Shows a tutorial mask and popup with no board or UI target and no additional items. PlayAction
 * disables HUD buttons, shows both, and ends at once. GetActionFinishCondition returns the
 * serialized click condition that ends the step.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsWithoutAdditionalItemsAction : FUEAction
    {
        [SerializeField] protected FUESimpleStepData data;

        [SerializeField] protected FUEWaitUntilClickCondition condition;

        public override IEnumerator PlayAction()
        {
            HUDController.DisableButtons();
            var scale = data.GetScale();

            // The mask is centred on Vector2.zero, and its last arguments come from the step
            // scale: a scale of 1.5 passes 3 and 1.5.
            ShowMask(data.maskProperties, Vector2.zero, 0f, 1f, 2f * scale, scale, 1f);
            // Only the first shown position is used, so popupShownPositions needs at least one
            // entry; null is passed instead of extra icons.
            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey, null);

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
