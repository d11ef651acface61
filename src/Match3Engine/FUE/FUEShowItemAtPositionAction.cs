/*
 * Highlights one field slot, picked by inspector coordinates, with a mask and popup, then waits
 * for a click. The slot is found by an exact match on x and y. If no slot matches, no mask or
 * popup appears, and the step still waits for the click.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemAtPositionAction : FUEPowerupAction
    {
        [SerializeField]
        protected FUESearchSlotItemStepData data;
        [SerializeField]
        protected FUEWaitUntilClickCondition condition;
        
        public override IEnumerator PlayAction()
        {
            HUDController.DisableButtons();
            float scale = data.GetScale();
            Vector2 slotPosition = data.GetPosition();
            Slot centerSlot = FieldAssistant.main.allSlots.Find(x => x.x == slotPosition.x && x.y == slotPosition.y);
            if (centerSlot)
            {
                // Stored in the inherited field so the swap-centre helpers can use it; the local
                // variable above shadows that field.
                this.centerSlot = new SceneSlot(centerSlot);
                ShowMask(data.maskProperties,this.centerSlot.SlotPosition,0,1,2 * scale, scale, 1);
                ShowPopup(data.popupShownPositions[0], data.popupHidePositions,data.popupTextKey, data.popupAdditionalIcons);
            }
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
