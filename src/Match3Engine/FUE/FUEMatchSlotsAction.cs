/*
 * Runs a guided swap step: it highlights the centre slot with a mask and popup, enables colliders
 * on the allowed slots and installs a swap check, so the player can only swap chips in those
 * slots. The step ends when the move condition sees the required moves made. Restoring the scene
 * turns colliders off first. It releases the bomb double-tap lock only after the base restore has
 * finished.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEMatchSlotsAction : FUEBaseSlotAction
    {
        [SerializeField] 
        protected FUEWaitUntilMoveCondition condition;
        
        public override IEnumerator PlayAction()
        {
            InitSlots();
            HUDController.DisableButtons();
            Bomb.LockDoubleTapForBomb = true;
            float scale =  data.GetScale();
            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey, data.popupAdditionalIcons);
            ShowMask(data.maskProperties,centerSlot.SlotPosition,0,1,2*scale,scale,1);
            ShowAdditionalItems();
            SetAvailColliders(true);
            // The checker allows a swap only when both chips sit in allowed slots whose Slot
            // objects still exist; any other pair is refused.
            AnimationAssistant.main.SwapChecker = (a, b) =>
            {
                SceneSlot from = availSlots.Find(x => x.Slot.GetChip()==a);
                SceneSlot to = availSlots.Find(x => x.Slot.GetChip()==b);
                return from != null && to != null && from.Slot && to.Slot;
            };
            yield break;
        }
        
        public override IEnumerator SetSceneDefault(float delay)
        {
            SetAllColliders(false);
            yield return base.SetSceneDefault(delay);
            // Placed after the base restore so double-tap stays locked until the scene is fully
            // reset.
            Bomb.LockDoubleTapForBomb = false;
        }
        
        public override FUEBaseStepData GetActionData()
        {
            return data;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }

        protected override void ShowAdditionalItems()
        {
            base.ShowAdditionalItems();
            for (int i = 0; i < additionalItems.Count; i++)
            {
                AdditionalItem item = additionalItems[i];
                var offset = Vector2.zero;
                // Items beyond the offset list keep a zero offset, so three items with two offsets
                // leave the third exactly on the swap centre.
                if (i < data.additionalItemsOffset.Count)
                {
                    offset = data.additionalItemsOffset[i];
                }
                // Each item starts at the swap midpoint, and the offset is then added in anchored
                // UI units.
                item.transform.position = GetCenterOfSwap();
                item.RectTransform.anchoredPosition += offset;
            }
        }
    }
}
