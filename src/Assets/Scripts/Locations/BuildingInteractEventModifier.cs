using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Locations
{
    /// <summary>
    /// Raises m_event when the building is interacted with, for cutscenes waiting on a tap.
    /// </summary>
    public class BuildingInteractEventModifier : BaseBuildingInteractModifier
    {
        public UnityEvent m_event = new UnityEvent();

        public override void StartInteract()
        {
            m_event.Invoke();
        }
    }
}
