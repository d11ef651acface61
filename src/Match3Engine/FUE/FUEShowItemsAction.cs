/*
 * Base for steps that place arrow markers over every spot found by a search data and end on a
 * click. Subclasses supply the data through GetActionData, and it must be a FUESearchStepData,
 * since the as cast gives null otherwise. PlayAction caches the data in dataSearch before drawing
 * items, because ShowAdditionalItems reads that field.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    public abstract class FUEShowItemsAction : FUEAction
    {
        protected FUESearchStepData dataSearch;
        [SerializeField]
        protected FUEWaitUntilClickCondition condition;

        public override IEnumerator PlayAction()
        {
            HUDController.DisableButtons();
            SetAllColliders(false);
            dataSearch = GetActionData() as FUESearchStepData;
            ShowAdditionalItems();
            ShowPopup(dataSearch.popupShownPositions[0], dataSearch.popupHidePositions,dataSearch.popupTextKey, dataSearch.popupAdditionalIcons);
            yield break;
        }

        protected override void ShowAdditionalItems()
        {
            // Only the first configured item is used, as a template cloned once per found
            // position; with no template or no positions, nothing appears.
            if (dataSearch.additionalItems.Count > 0)
            {
                AdditionalItem original = dataSearch.additionalItems[0];
                var positions = dataSearch.GetPositions();
                for (int i = 0; i < positions.Count; i++)
                {
                    AdditionalItem item = original.CreateItem(FUEController.fueInProgress.popup.root);
                    additionalItems.Add(item);
                    // Positions come back in world space and are converted to screen space for the
                    // UI clones.
                    Vector3 screenPos = FieldCamera.WorldToScreenPoint(positions[i]);
                    item.transform.position = screenPos;
                    item.transform.localEulerAngles = dataSearch.arrowRotation;
                    item.RectTransform.pivot = dataSearch.arrowPivot;
                }
            }
        }

        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }
    }
}
