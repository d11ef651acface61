using System.Collections.Generic;
using Assets.Scripts.Core;

/// <summary>
/// Schedules the zoo's tutorials: a tutorial earned during a match-3 level waits in the saved
/// progress until the zoo is shown again. The booster tutorials wait for the next level's task
/// window instead.
/// </summary>
public class FUEController
{
    public const string UNLOCK_BOOSTER_FUE_PREFIX = "UnlockBooster_";

    private static List<string> Scheduled
    {
        get { return MonoSingleton<StorageController>.Instance.Progress.ScheduledFUEs; }
    }

    public void ScheduleFUE(string fueKey)
    {
        if (!string.IsNullOrEmpty(fueKey) && !Scheduled.Contains(fueKey))
            Scheduled.Add(fueKey);
    }

    public bool IsFUEScheduled(string fueKey)
    {
        return Scheduled.Contains(fueKey);
    }

    public void ClearScheduledFUE(string fueKey)
    {
        Scheduled.Remove(fueKey);
    }

    public string GetUnlockBoosterFUEKey(BoosterType boosterType)
    {
        return UNLOCK_BOOSTER_FUE_PREFIX + boosterType;
    }

    /// <summary>
    /// After a won level: the recustomization tutorial is earned at its level once its building
    /// can be customized, the history photos tutorial at its level. Each is earned once.
    /// </summary>
    public void TryScheduleNewFUE()
    {
        GameSettings settings = MonoSingleton<GameController>.Instance.GameSettings;
        int level = MonoSingleton<GameController>.Instance.GetMatch3Level();

        if (level >= settings.fueRecustomizationMatch3Level && !IsCompleted(settings.fueRecustomizationName))
        {
            LocationController locations = MonoSingleton<GameController>.Instance.Locations;
            Building building = locations != null ? locations.GetBuildingByName(settings.fueRecustomizationBuildingName) : null;
            if (building != null && building.IsCustomizable())
                ScheduleFUE(settings.fueRecustomizationName);
        }

        if (level >= settings.fueHistoryPhotosMatch3Level && !IsCompleted(settings.fueHistoryPhotosName))
            ScheduleFUE(settings.fueHistoryPhotosName);
    }

    /// <summary>
    /// Shows the first earned zoo tutorial that has not been seen, and records it as seen.
    /// </summary>
    public void TryShowScheduledFUE()
    {
        GameSettings settings = MonoSingleton<GameController>.Instance.GameSettings;
        foreach (string fueKey in new[] { settings.fueRecustomizationName, settings.fueHistoryPhotosName })
        {
            if (string.IsNullOrEmpty(fueKey) || !IsFUEScheduled(fueKey))
                continue;

            ClearScheduledFUE(fueKey);
            if (IsCompleted(fueKey))
                continue;

            UIGameFUEWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameFUEWindow>(WindowsID.GameFUE);
            if (window == null || !window.HasFUE(fueKey))
                continue;

            window.OpenWindowInQueue();
            window.LoadFUE(fueKey);
            MonoSingleton<StorageController>.Instance.data.fueData.SaveFue(fueKey);
            return;
        }
    }

    private static bool IsCompleted(string fueKey)
    {
        return string.IsNullOrEmpty(fueKey) || MonoSingleton<StorageController>.Instance.data.fueData.IsFueCompleted(fueKey);
    }
}
