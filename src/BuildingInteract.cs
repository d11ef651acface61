using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Taps on a building: the building reacts to its state (speed-up or claim), and a modifier on the
/// same object adds its own reaction.
/// </summary>
public class BuildingInteract : MonoBehaviour, IPointerClickHandler
{
    public BaseBuildingInteractModifier modifier;

    private BuildingGameObject _buildingObject;

    private void Awake()
    {
        if (modifier == null)
            modifier = GetComponent<BaseBuildingInteractModifier>();
        _buildingObject = GetComponentInParent<BuildingGameObject>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_buildingObject != null && _buildingObject.Parent != null)
            _buildingObject.Parent.OnBuildingClick();

        if (modifier != null)
            modifier.StartInteract();
    }
}
