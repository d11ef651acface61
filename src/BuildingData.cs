/*
 * Copies each building's state, current skin and purchased skin options from LocationController
 * into a serializable list on Update, and writes them back onto the buildings found by name on
 * Apply. Update rebuilds the list on each call, so it holds only the buildings present at that
 * moment.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Save section of the zoo's buildings: each one's state, skin and the customization skins bought.
/// </summary>
[Serializable]
public class BuildingData : BaseData
{
    [Serializable]
    public class SBuilding
    {
        public string name;
        public Building.State state;
        public string skin;
        public List<string> purchasedSkins = new List<string>();
    }

    public List<SBuilding> buildings = new List<SBuilding>();

    public override void Update()
    {
        LocationController locations = MonoSingleton<GameController>.Instance.Locations;
        // Clearing first keeps repeated saves from piling up duplicate entries.
        buildings.Clear();
        foreach (KeyValuePair<string, Building> pair in locations.Buildings)
        {
            Building building = pair.Value;
            SBuilding saved = new SBuilding { name = pair.Key, state = building.CurrentState, skin = building.CurrentSkin };
            foreach (KeyValuePair<string, BuildingSkinOption> option in building.SkinOptions)
            {
                // Only purchased options are stored, so Apply can set Purchased to true but never
                // turns it off.
                if (option.Value.Purchased)
                {
                    saved.purchasedSkins.Add(option.Key);
                }
            }
            buildings.Add(saved);
        }
    }

    /// <summary>
    /// Buildings the game no longer has are skipped, as are skins they no longer offer.
    /// </summary>
    public override void Apply()
    {
        base.Apply();
        LocationController locations = MonoSingleton<GameController>.Instance.Locations;
        foreach (SBuilding saved in buildings)
        {
            Building building = locations.GetBuildingByName(saved.name);
            if (building == null)
            {
                continue;
            }
            building.SetInitialState(saved.state);
            // A null or empty saved skin leaves the building's skin as it is.
            if (!string.IsNullOrEmpty(saved.skin))
            {
                building.SetInitialSkin(saved.skin);
            }
            foreach (string skin in saved.purchasedSkins)
            {
                BuildingSkinOption option;
                if (building.SkinOptions.TryGetValue(skin, out option))
                {
                    option.Purchased = true;
                }
            }
        }
    }
}
