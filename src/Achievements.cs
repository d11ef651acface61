using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;

/// <summary>
/// Unlocks the game's achievements: each one is earned by a match-3 level reached, a number of uses
/// of a booster or a booster unlock. An earned achievement is kept in the progress and reported
/// to the platform once.
/// </summary>
public class Achievements : MonoSingleton<Achievements>
{
    public const string SETTINGS_NAME = "AchievementsSettings";
    private const string BOOSTER_USES_KEY = "Achievements.BoosterUses.";

    public enum Trigger
    {
        LevelCompleted,
        BoosterUsed,
        BoosterUnlocked
    }

    [Serializable]
    public class AchievementInfo
    {
        public SocialServices.AchievementIds id;
        public Trigger trigger;
        public BoosterType booster;
        /// <summary>
        /// The level to complete, or the number of booster uses.
        /// </summary>
        public int value;
    }

    public class AchievementsSettings : ScriptableObject
    {
        public List<AchievementInfo> achievements = new List<AchievementInfo>();
    }

    private AchievementsSettings _settings;

    protected override void Init()
    {
        base.Init();
        _settings = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<AchievementsSettings>("settings", null, SETTINGS_NAME, "asset");
        if (_settings == null)
        {
            Debug.LogError(SETTINGS_NAME + " not found");
            _settings = ScriptableObject.CreateInstance<AchievementsSettings>();
        }
    }

    /// <summary>
    /// Marks the achievement earned and reports it, unless it was earned before.
    /// </summary>
    public void TryReportAchievement(SocialServices.AchievementIds achievementId)
    {
        ProgressData progress = MonoSingleton<StorageController>.Instance.Progress;
        int index = progress.CompletedAchievements.FindIndex(x => x.id == achievementId);
        if (index >= 0 && progress.CompletedAchievements[index].value)
            return;

        ProgressData.AchievementData data = new ProgressData.AchievementData { id = achievementId, value = true };
        if (index >= 0)
            progress.CompletedAchievements[index] = data;
        else
            progress.CompletedAchievements.Add(data);

        SocialServices.ReportAchievement(achievementId);
    }

    public void LevelComleted(int level)
    {
        foreach (AchievementInfo info in _settings.achievements)
        {
            if (info.trigger == Trigger.LevelCompleted && level >= info.value)
                TryReportAchievement(info.id);
        }
    }

    /// <summary>
    /// Counts a use of the booster; the count is kept on the device.
    /// </summary>
    public void TrackUseBooster(BoosterType booster)
    {
        string key = BOOSTER_USES_KEY + booster;
        int uses = PlayerPrefs.GetInt(key, 0) + 1;
        PlayerPrefs.SetInt(key, uses);

        foreach (AchievementInfo info in _settings.achievements)
        {
            if (info.trigger == Trigger.BoosterUsed && info.booster == booster && uses >= info.value)
                TryReportAchievement(info.id);
        }
    }

    public void BoosterUnlocked(BoosterType booster)
    {
        foreach (AchievementInfo info in _settings.achievements)
        {
            if (info.trigger == Trigger.BoosterUnlocked && info.booster == booster)
                TryReportAchievement(info.id);
        }
    }
}
