/*
 * Settings asset, created from the Settings/LocationCloudSettings menu, listing for each building
 * key the state in which its cloud shows, the cloud icon and an offset; UILocationCloudManager
 * reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "Settings/LocationCloudSettings")]
public class LocationBuildingsCloudSettings : ScriptableObject
{
    public List<LocationItem> items = new List<LocationItem>();
}

[System.Serializable]
public class LocationItem
{
    public string buildingKey;
    public Building.State state;
    public Sprite icon;
    public Vector3 offset;
}
