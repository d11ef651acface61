/*
 * Marks every immovable of the chosen id, after first removing anything still left under the popup
 * root from earlier steps.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")]
    public class FUEShowItemsImmovableAction : FUEShowItemsAction
    {
        [SerializeField]
        protected FUESearchItemsImmovableStepData data;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }

        public override void SetSceneBeforAction()
        {
            base.SetSceneBeforAction();
            if (FUEController.fueInProgress.popup.root.childCount > 0)
            {
                var fueRoot = FUEController.fueInProgress.popup.root;
                // Destroy is deferred to the end of the frame, so childCount holds steady during
                // the loop and every child is reached.
                for (int i = 0; i < fueRoot.childCount; i++)
                {
                    Destroy(fueRoot.GetChild(i).gameObject);
                }
            }
        }
    }
}
