/*
 * Holds the two slots of a shown swap and gives their midpoint in field and world coordinates; for
 * example, positions (0,0) and (1,0) give (0.5,0).
 */
using UnityEngine;

namespace Match3Engine.FUE
{
    public abstract class FUEPowerupAction : FUEAction
    {
        protected SceneSlot centerSlot;
        protected SceneSlot nearSlot;
        
        protected virtual Vector3 GetCenterOfSwap()
        {
            return (centerSlot.SlotPosition + nearSlot.SlotPosition)*0.5f;
        }
        
        protected virtual Vector3 GetCenterOfSwapUI()
        {
            return (centerSlot.SlotWorldPosition + nearSlot.SlotWorldPosition)*0.5f;
        }
    }
}
