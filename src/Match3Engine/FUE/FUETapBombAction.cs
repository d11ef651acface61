/*
 * Tutorial step that points at a bomb on the board. PlayAction calls InitSlots, then turns off all
 * colliders and HUD buttons and locks input until the session reports it can finish. After that it
 * shows the popup, the mask and the additional items on centerSlot, unlocks input, turns the
 * available slots' colliders back on, and installs a swap filter limited to those slots.
 * centerSlot, availSlots and data come from FUEMatchSlotsAction.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUETapBombAction : FUEMatchSlotsAction
    {
        public override IEnumerator PlayAction()
        {
            InitSlots();
            SetAllColliders(false);
            HUDController.DisableButtons();
            ControlAssistant.LockInput();

            // Checked every frame; nothing below runs, and input stays locked, until CanIFinish
            // returns true.
            yield return new WaitUntil(() => SessionAssistant.main.CanIFinish());

            var scale = data.GetScale();
            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey, data.popupAdditionalIcons);
            ShowMask(data.maskProperties, centerSlot.SlotPosition, 0f, 1f, 2f * scale, scale, 1f);
            ShowAdditionalItems();
            ControlAssistant.UnlockInput();
            SetAvailColliders(true);

            // A swap of chips a and b is allowed only when both chips are found in availSlots and
            // both slots still hold a chip; a chip outside those slots gives null and rejects the
            // swap.
            AnimationAssistant.main.SwapChecker = (a, b) =>
            {
                SceneSlot slot1 = availSlots.Find(x => x.Slot.GetChip() == a);
                SceneSlot slot2 = availSlots.Find(x => x.Slot.GetChip() == b);
                return slot1 != null && slot2 != null && slot1.Slot.GetChip() && slot2.Slot.GetChip();
            };
        }

        /// <summary>
        /// Declared without override, so the call in PlayAction binds here: after the base shows
        /// the items, each one is moved onto the centre slot with zero rotation.
        /// </summary>
        protected void ShowAdditionalItems()
        {
            base.ShowAdditionalItems();

            for (int i = 0; i < additionalItems.Count; i++)
            {
                AdditionalItem additionalItem = additionalItems[i];
                additionalItem.transform.position = centerSlot.SlotPosition;
                additionalItem.transform.localEulerAngles = Vector3.zero;
            }
        }
    }
}
