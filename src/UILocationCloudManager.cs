/*
 * Creates all location clouds once from the settings asset, as soon as a GameController with
 * Locations exists, and then leaves refreshing to the base class. Until then, UpdateClouds returns
 * early and skips the base refresh as well.
 */
using UnityEngine;

public class UILocationCloudManager : CloudManager<UILocationCloud>
{
    public LocationBuildingsCloudSettings settings;
    
    bool isInit;

    protected override void Init()
    {
        base.Init();
        this.isInit = false;
    }

    public override void UpdateClouds()
    {
        if (!isInit)
        {
            if (!MonoSingleton<GameController>.HasInstance)
                return;

            if (GameController.Instance.Locations == null)
                return;

            for (int i = 0; i < settings.items.Count; i++)
            {
                LocationItem item = settings.items[i];
                // Entries without an icon get no cloud.
                if (item.icon)
                {
                    // The lookup may return null; such a cloud simply stays hidden.
                    Building b = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(item.buildingKey);
                    UILocationCloud c = this.InstantiateClone(this.cloudTemplate);

                    c.Icon.sprite = item.icon;
                    c.Init(b, item.offset, item.state);

                    this.clouds.Add(c);
                }
            }

            isInit = true;
        }

        base.UpdateClouds();
    }
}
