using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the objects of the zoo location on show. It outlives scene loads and is hidden while a
/// match-3 level is played.
/// </summary>
public class LocationAssetManager : MonoSingleton<LocationAssetManager>
{
    public const string LOCATIONS_BUNDLE = "locations";
    public const string LOCATIONS_PATH = "Locations";

    private GameObject _location;

    public int LocationIndex { get; private set; } = -1;

    protected override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Instantiates the location "Location&lt;index&gt;" unless it is the one already shown, and
    /// returns its building objects.
    /// </summary>
    public List<BuildingGameObject> LoadLocation(int locationIndex)
    {
        if (_location == null || LocationIndex != locationIndex)
        {
            if (_location != null)
                Destroy(_location);

            GameObject prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<GameObject>(LOCATIONS_BUNDLE, LOCATIONS_PATH, "Location" + locationIndex, "prefab");
            if (prefab == null)
            {
                Debug.LogErrorFormat("Location {0} not found", locationIndex);
                LocationIndex = -1;
                return new List<BuildingGameObject>();
            }

            _location = Instantiate(prefab, transform);
            _location.name = prefab.name;
            LocationIndex = locationIndex;
        }

        return new List<BuildingGameObject>(_location.GetComponentsInChildren<BuildingGameObject>(true));
    }
}
