/*
 * Cloud floating over a location building, shown only while that building is in a chosen state.
 * UpdateCloud keeps it hidden until the building's scene object exists and attaches it to the icon
 * point once it does. After that, each refresh toggles visibility by state. Action starts the
 * building's interaction.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocationCloud : UICloud
{
    public Image Icon;

    Building building;
    Building.State state;

    bool isSet;
    Vector3 offset;

    public void Init(Building building, Vector3 offset, Building.State state)
    {
        this.building = building;
        this.state = state;
        this.offset = offset;
    }

    public override void UpdateCloud()
    {
        if (!isSet)
        {
            gameObject.SetActive(false);

            if (building != null)
            {
                if (building.Object != null)
                {
                    SetTarget(building.Object.iconAttachPoint, offset);
                    isSet = true;
                }
                else
                {
                    // Fetches the building again by name, so a later refresh can find its object.
                    building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(building.buildingName);
                }
            }
        }

        // Visible exactly when CurrentState equals the configured state; a null building leaves
        // isSet false and the cloud hidden.
        if (isSet)
            gameObject.SetActive(building.CurrentState == state);
    }

    public override void Action()
    {
        base.Action();

        BuildingInteract interact = building.Object.buildingInteract;

        building.Object.buildingInteract.modifier.StartInteract();
    }
}
