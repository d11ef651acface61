using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// One step of a match-3 tutorial. The controller sets the scene up, plays the step, waits for
    /// its finish condition, then puts the scene back. Steps show a mask over the field with a
    /// window on what they teach, a popup with text, and extra items (hands, arrows) in the
    /// tutorial window.
    /// </summary>
    public abstract class FUEAction : Node
    {
        private const string PopupPrefab = "Match3/FUEPopup";

        protected List<AdditionalItem> additionalItems = new List<AdditionalItem>();

        private FUEPopup _popup;

        public abstract FUEBaseStepData GetActionData();

        public abstract FUECondition GetActionFinishCondition();

        public abstract IEnumerator PlayAction();

        /// <summary>
        /// The board takes no input and shows no hints until the step lets it.
        /// </summary>
        public virtual void SetSceneBeforAction()
        {
            SetAllColliders(false);
            SessionAssistant.main.showHint = false;
        }

        /// <summary>
        /// Takes the step's mask, popup and items away, gives the board back its input, swaps,
        /// hints and HUD, then waits delay seconds.
        /// </summary>
        public virtual IEnumerator SetSceneDefault(float delay)
        {
            UIMatch3FUEWindow window = Window;
            if (window && window.mask)
            {
                window.mask.HideMask();
            }
            if (_popup)
            {
                _popup.Hide();
            }
            foreach (AdditionalItem item in additionalItems)
            {
                if (item)
                {
                    Destroy(item.gameObject);
                }
            }
            additionalItems.Clear();

            SetAllColliders(true);
            if (AnimationAssistant.main)
            {
                AnimationAssistant.main.SwapChecker = null;
            }
            SessionAssistant.main.showHint = true;
            HUDController.EnableButtons();

            yield return new WaitForSeconds(delay);
        }

        /// <summary>
        /// Turns the input colliders of every cell on or off.
        /// </summary>
        protected void SetAllColliders(bool enable)
        {
            foreach (Slot slot in FieldAssistant.main.allSlots)
            {
                Collider2D slotCollider = slot.Collider;
                if (slotCollider)
                {
                    slotCollider.enabled = enable;
                }
            }
        }

        /// <summary>
        /// Opens the tutorial window if needed and slides the step's popup in to shown, from the
        /// first hidden place.
        /// </summary>
        protected void ShowPopup(Vector2 shown, List<Vector2> hidden, string textKey, List<Sprite> icons)
        {
            UIMatch3FUEWindow window = Window;
            if (!window)
            {
                return;
            }
            if (!window.IsWindowVisible())
            {
                window.OpenWindow();
            }
            if (!_popup)
            {
                _popup = Instantiate(Resources.Load<GameObject>(PopupPrefab), window.root).GetComponent<FUEPopup>();
            }
            Vector2 from = hidden != null && 0 < hidden.Count ? hidden[0] : shown;
            _popup.Show(shown, from, Language.Get(textKey, "FUE"), icons);
        }

        /// <summary>
        /// Darkens the screen but for a window of width by height cells at position (on screen),
        /// after delay seconds, growing to full size over duration seconds.
        /// </summary>
        protected void ShowMask(FUEMaskProperties properties, Vector2 position, float delay, float opacity, float width, float height, float duration)
        {
            UIMatch3FUEWindow window = Window;
            if (!window || !window.mask)
            {
                return;
            }
            float cell = CellSize();
            Vector2 size = new Vector2(width * cell, height * cell * (properties.mirrorY ? -1f : 1f));
            window.StartCoroutine(MaskRoutine(window.mask, position, size, opacity, delay, duration));
        }

        /// <summary>
        /// Puts copies of the step's extra items into the tutorial window.
        /// </summary>
        protected virtual void ShowAdditionalItems()
        {
            FUEWithAdditionalItemsStepData data = GetActionData() as FUEWithAdditionalItemsStepData;
            UIMatch3FUEWindow window = Window;
            if (data == null || !window)
            {
                return;
            }
            foreach (AdditionalItem template in data.additionalItems)
            {
                if (template)
                {
                    additionalItems.Add(template.CreateItem(window.root));
                }
            }
        }

        private static UIMatch3FUEWindow Window
        {
            get { return FUEController.fueInProgress ? FUEController.fueInProgress.popup : null; }
        }

        /// <summary>
        /// The size of one cell of the field on screen.
        /// </summary>
        private static float CellSize()
        {
            Vector3 origin = FieldCamera.WorldToScreenPoint(Vector3.zero);
            Vector3 right = FieldCamera.WorldToScreenPoint(Vector3.right * FieldAssistant.SlotOffset);
            return Mathf.Abs(right.x - origin.x);
        }

        private static IEnumerator MaskRoutine(UIFUEMaskController mask, Vector2 position, Vector2 size, float opacity, float delay, float duration)
        {
            if (0f < delay)
            {
                yield return new WaitForSeconds(delay);
            }
            float time = 0f;
            while (time < duration)
            {
                time += Time.unscaledDeltaTime;
                float t = Mathf.Clamp01(time / duration);
                mask.ShowMask(position, size * t, opacity);
                yield return null;
            }
            mask.ShowMask(position, size, opacity);
        }
    }
}
