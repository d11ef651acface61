using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A long press on a customizable building opens its customization. OnPress reports the press
/// each frame with its duration; OnBreakPress ends it.
/// </summary>
public class CustomizeInteract : MonoBehaviour
{
    /// <summary>
    /// Seconds a press must last to start customizing.
    /// </summary>
    public float pressTime = 0.8f;

    private bool _started;

    public virtual void OnPress(PointerEventData eventData, float pressDuration)
    {
        if (_started || pressDuration < pressTime)
            return;
        _started = true;
        StartCustomize();
    }

    public virtual void OnBreakPress(PointerEventData eventData)
    {
        _started = false;
    }

    public virtual void StartCustomize()
    {
        BuildingGameObject buildingObject = GetComponentInParent<BuildingGameObject>();
        if (buildingObject != null && buildingObject.Parent != null)
            buildingObject.Parent.StartBuildingCustomize();
    }
}
