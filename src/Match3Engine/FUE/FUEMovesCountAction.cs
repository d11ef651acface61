/*
 * Highlights the moves counter with a mask and popup, then counts the displayed moves up by one
 * every 0.25 seconds until they match the real count; the step ends on a click.
 */
using System;
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    [NodeGroup("Action")] 
    public class FUEMovesCountAction : FUEShowUIAction
    {
        [SerializeField]
        protected FUESearchMovesCountStepData data;
        [SerializeField]
        protected FUEWaitUntilClickCondition condition;
        
        public override IEnumerator PlayAction()
        {
            HUDController.DisableButtons();
            Vector2 position = data.GetPosition();
            float scale = data.GetScale();
            ShowMask(data.maskProperties,position,1,1,2 * scale, scale, 1);
            ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey, data.popupAdditionalIcons);
            ShowAdditionalItems();
            // If the display starts at 15 with 20 real moves, it ticks five times over about 1.25
            // seconds; if the two already match, the loop never runs.
            while (HUDController.GetMovesCount() < SessionAssistant.MovesCount)
            {
                HUDController.SetMovesCount(HUDController.GetMovesCount()+1);
                yield return new WaitForSeconds(0.25f);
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
