/*
 * Guides a move refill in the out-of-moves window. It waits for the window to start opening,
 * switches it to FUE mode, waits until it is fully open, then masks the play button and shows a
 * popup. It ends once moves are above zero and then clears FUE mode.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")] 
    public class FUERefillMovesAction : FUEAction
    {
        public FUERefillMovesStepData data;
        [SerializeField] protected FUEEmptyCondition condition;

        public override FUEBaseStepData GetActionData()
        {
            return data;
        }

        public override FUECondition GetActionFinishCondition()
        {
            return condition;
        }

        public override IEnumerator PlayAction()
        {
            SetAllColliders(true);
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIOutOfMovesWindow>("OutOfMoves");

            yield return new WaitUntil(() => !window.IsWindowCompletelyClosed());
            
            window.SetFUEMode(true);

            yield return new WaitUntil(window.IsWindowCompletelyOpen);
            
            ShowPopup(data.popupShownPositions[0], data.popupHidePositions,data.popupTextKey,data.popupAdditionalIcons);
            ShowMask(data.maskProperties,data.GetPosition(),0,1,data.GetScale(),data.GetScale(),1);
		
            // The coroutine stays here until a refill lands; after that, the empty finish
            // condition ends the step at once.
            yield return new WaitUntil(() => SessionAssistant.logic.MovesCount > 0);
            
            window.SetFUEMode(false);
        }
    }
}
