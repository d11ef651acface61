/*
 * Tutorial step for a booster. It sets up the slots, disables every collider and the HUD buttons,
 * shows the first popup position and a mask around the centre slot, and places the additional
 * items on that slot. It then turns on only the colliders of the available slots. The step
 * finishes when the serialized booster condition sees its booster count fall.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup(FUEAttribute.ACTION)]
    public class FUEUseRakeAction : FUEBaseSlotAction
    {
        [SerializeField] protected FUEWaitUntilBoosterWasteStepData condition;

        public override IEnumerator PlayAction()
        {
            InitSlots();
            // All colliders must go off first, so that SetAvailColliders(true) at the end leaves
            // only the allowed slots clickable.
            SetAllColliders(false);
            HUDController.DisableButtons();
            float scale = data.GetScale();
            ShowPopup(
                data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey, data.popupAdditionalIcons);
            ShowMask(data.maskProperties, centerSlot.SlotPosition, 0f, 1f, 2f * scale, scale, 1f);
            ShowAdditionalItems();
            SetAvailColliders(true);
            yield break;
        }

        protected override void ShowAdditionalItems()
        {
            base.ShowAdditionalItems();
            for (int i = 0; i < additionalItems.Count; i++)
            {
                var item = additionalItems[i];
                item.transform.position = centerSlot.SlotWorldPosition;
                // Rotation is reset to zero, so the items ignore any rotation their prefab or
                // setup gave them.
                item.transform.localEulerAngles = Vector3.zero;
            }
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
