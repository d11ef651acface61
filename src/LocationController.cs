using System.Collections.Generic;
using Assets.Scripts.Quests;
using UnityEngine;

/// <summary>
/// The buildings of the zoo, read from the building settings, and the location objects they are
/// shown on. The location shown is the one of the current story chapter.
/// </summary>
public class LocationController
{
    public BuildingSettingsSpace.BuildingSettings settings;

    public Dictionary<string, Building> Buildings = new Dictionary<string, Building>();

    public LocationController()
    {
        settings = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<BuildingSettingsSpace.BuildingSettings>("settings", null, "BuildingSettings", "asset");
        if (settings == null)
        {
            Debug.LogError("BuildingSettings not found");
            return;
        }

        for (int i = 0; i < settings.building.Count; i++)
        {
            BuildingSettingsSpace.BuildingData data = settings.building[i];
            Building building = new Building();
            building.buildingName = data.name;
            building.ReadFromBuildingData(data);
            building.SetInitialSkin(building.DefaultSkin.Name);
            Buildings[data.name] = building;
        }
    }

    public Building GetBuildingByName(string buildingName)
    {
        Building building;
        if (string.IsNullOrEmpty(buildingName) || !Buildings.TryGetValue(buildingName, out building))
            return null;
        return building;
    }

    public void ProgressBuilding(string buildingName, string progressSkin)
    {
        Building building = GetBuildingByName(buildingName);
        if (building != null)
            building.StepProgress(progressSkin);
    }

    public void ProgressCraftStage(string buildingName, string craftStage)
    {
        Building building = GetBuildingByName(buildingName);
        if (building != null)
            building.StepCraftStage(craftStage);
    }

    /// <summary>
    /// Moves the building to the last progress step of its settings.
    /// </summary>
    public void ProgressLastSkinBuilding(string buildingName)
    {
        Building building = GetBuildingByName(buildingName);
        BuildingSettingsSpace.BuildingData data = settings.building.Find(x => x.name == buildingName);
        if (building == null || data == null)
            return;

        BuildingSettingsSpace.BuildingData.StepData last = data.steps.FindLast(x => x.stepType == BuildingSettingsSpace.BuildingData.StepData.StepType.progress);
        if (last != null)
            building.StepProgress(last.name);
    }

    /// <summary>
    /// Shows the location of the current chapter.
    /// </summary>
    public void LoadLocationAssets()
    {
        LoadLocationAssets(MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().LocationIndex);
    }

    /// <summary>
    /// Shows the location and attaches each building object in it to its building.
    /// </summary>
    public void LoadLocationAssets(int locationIndex)
    {
        List<BuildingGameObject> buildingObjects = LocationAssetManager.Instance.LoadLocation(locationIndex);
        for (int i = 0; i < buildingObjects.Count; i++)
        {
            BuildingGameObject buildingObject = buildingObjects[i];
            Building building = GetBuildingByName(buildingObject.buildingName);
            if (building != null)
                building.SetGameObject(buildingObject);
        }
    }
}
