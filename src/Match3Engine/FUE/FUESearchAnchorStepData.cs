/*
 * Gets a tutorial step's focus point from the UI anchor controller, looking it up under AnchorId
 * and narrowing the Vector3 to a Vector2.
 */
using UnityEngine;

namespace Match3Engine.FUE
{
    [System.Serializable]
    public class FUESearchAnchorStepData : FUESearchItemStepData
    {
        public string AnchorId;

        public override Vector2 GetPosition()
        {
            Vector3 position = MonoSingleton<UIMainController>.Instance.anchorController.GetPosition(AnchorId);
            return position;
        }
    }
}
