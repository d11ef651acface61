/*
 * Guides the player through using a rainbow powerup. All board colliders stay on until a Rainbow
 * appears in the field cache. The step then waits for that chip to sit in a slot and for the
 * session to allow finishing, and picks a free vertical neighbour. It masks the two slots, places
 * the additional items between them, and shows a popup placed by the rainbow's row. Finally it
 * limits swaps to just those two chips, and the serialized move condition decides when the step is
 * done.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup(FUEAttribute.ACTION)]
    public class FUEUseEnergyAction : FUEPowerupAction
    {
        [SerializeField] protected FUESimpleWithAdditionalItemsStepData data;
        [SerializeField] protected FUEWaitUntilMoveCondition condition;

        /// <summary>
        /// Direction of the chosen neighbour. PlayAction sets it before calling
        /// ShowAdditionalItems, which reads it to orient the items.
        /// </summary>
        private Side side;

        public override IEnumerator PlayAction()
        {
            SetAllColliders(true);
            // The lambda relies on Rainbow converting to bool, so the wait ends once the cache
            // lookup returns an item instead of null.
            yield return new WaitUntil(() => GetRainbowPowerup());
            // The board goes inert as soon as a rainbow exists, so no other move can happen while
            // the step sets up.
            SetAllColliders(false);
            // The lookup runs again because the wait did not keep its result; it returns the first
            // cached Rainbow.
            Rainbow rainbow = GetRainbowPowerup();
            // The slot is read only after the chip has a parentSlot, because centerSlot is built
            // from it.
            yield return new WaitUntil(() => rainbow.GetChip().parentSlot);
            yield return new WaitUntil(() => SessionAssistant.main.CanIFinish());
            centerSlot = new SceneSlot(rainbow.GetChip().parentSlot.slot);
            nearSlot = null;
            // The top neighbour is preferred and the bottom one is the fallback. A free vertical
            // neighbour is required; without one, board input is restored and the step ends.
            if (centerSlot.Slot[Side.Top] && !SessionAssistant.IsSlotLocked(centerSlot.Slot[Side.Top], false))
            {
                side = Side.Top;
                nearSlot = new SceneSlot(centerSlot.Slot[side]);
            }
            else
            {
                if (centerSlot.Slot[Side.Bottom] &&
                    !SessionAssistant.IsSlotLocked(centerSlot.Slot[Side.Bottom], false))
                {
                    side = Side.Bottom;
                    nearSlot = new SceneSlot(centerSlot.Slot[side]);
                }
            }

            if (nearSlot == null)
            {
                SetAllColliders(true);
                yield break;
            }

            HUDController.DisableButtons();
            centerSlot.Collider.enabled = false;
            nearSlot.Collider.enabled = false;
            var position = centerSlot.SlotPosition;
            var scale = data.GetScale();
            // mirrorY is true exactly when the centre slot's y is greater than the near slot's y,
            // so the mask is flipped in only one of the two vertical cases.
            var maskProperties = new FUEMaskProperties(data.maskProperties) {mirrorY = centerSlot.Slot.y > nearSlot.Slot.y};
            yield return new WaitUntil(() => SessionAssistant.main.CanIFinish());
            ShowMask(maskProperties, position, 0f, 1f, 2f * scale, scale, 1f);
            ShowAdditionalItems();
            // With a height of 9 the middle is 4.5: rows 4 and 5 use popupShownPositions[2], lower
            // rows use [0] and higher rows use [1]. With a height of 8 the middle is 4.0, so no
            // whole row is 0.5 away and only [0] and [1] are used. The array needs at least three
            // entries.
            float middlePosition = FieldAssistant.height * 0.5f;
            Vector2 popupPosition = Mathf.Abs(centerSlot.Slot.y - middlePosition) == 0.5f
                ? data.popupShownPositions[2]
                : centerSlot.Slot.y < middlePosition
                    ? data.popupShownPositions[0]
                    : data.popupShownPositions[1];
            ShowPopup(popupPosition, data.popupHidePositions, data.popupTextKey, data.popupAdditionalIcons);
            // Only the two highlighted slots get their colliders back; all the others stay off
            // from the earlier SetAllColliders(false).
            centerSlot.Collider.enabled = true;
            nearSlot.Collider.enabled = true;

            // The checker allows only a swap between the two highlighted chips, in either order,
            // and rejects every other pair. The chips are read from the slots at check time.
            AnimationAssistant.main.SwapChecker = (a, b) =>
                a == centerSlot.Slot.GetChip() && b == nearSlot.Slot.GetChip() ||
                b == centerSlot.Slot.GetChip() && a == nearSlot.Slot.GetChip();
            yield break;
        }

        protected override void ShowAdditionalItems()
        {
            base.ShowAdditionalItems();
            for (int i = 0; i < additionalItems.Count; i++)
            {
                var item = additionalItems[i];
                Vector2 offset = Vector2.zero;
                item.RectTransform.anchoredPosition += offset;
                // Each item is centred between the two slots; for example, slots at (2,3) and
                // (2,4) put it at (2,3.5).
                item.transform.position = (centerSlot.SlotPosition + nearSlot.SlotPosition) * 0.5f;
                // Rotate is relative to the current rotation, so items are turned 180° only in the
                // bottom-neighbour case.
                if (side == Side.Bottom) item.transform.Rotate(new Vector3(0, 0, -180));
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

        protected virtual Rainbow GetRainbowPowerup()
        {
            // Returns the first cached Rainbow, or null when the cache is null or empty.
            // Subclasses may override this lookup.
            var rainbowes = FieldAssistant.main.GetCachedItems(typeof(Rainbow));
            if (rainbowes != null && rainbowes.Count > 0)
            {
                return rainbowes.First() as Rainbow;
            }

            return null;
        }
    }
}
