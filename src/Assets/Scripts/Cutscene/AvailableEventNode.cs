/*
 * Condition that overrides GetState directly. It is true only when an event controller exists,
 * holds an item under id, and that item reports itself available and initialised.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Other")]
    public class AvailableEventNode : ConditionNode
    {
        public string id;
        
        public override bool GetState()
        {
            var eventController = GameController.Instance.EventController;
            
            if (eventController == null)
            {
                return false;
            }

            EventItem eventItem;

            return eventController.TryGetByKey(id, out eventItem) && eventItem.IsAvailableAndInited();
        }
    }
}
