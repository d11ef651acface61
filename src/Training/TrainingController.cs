using System.Collections.Generic;
using Match3Engine;
using UnityEngine;

namespace Training
{
    /// <summary>
    /// The journal's training tab: the training items, which are unlocked, and the one whose level
    /// is being played.
    /// </summary>
    public class TrainingController : MonoSingleton<TrainingController>
    {
        public const string SETTINGS_NAME = "TrainingSettings";

        public TrainingSettings settings;

        public List<TrainingItem> trainingItems = new List<TrainingItem>();

        /// <summary>
        /// Set once the story unlocks training; isOn says whether the feature exists at all.
        /// </summary>
        public bool isAvailable;

        public bool isTrainingFUEWatched;

        [System.NonSerialized]
        public TrainingItem currentTrainingItem;

        public bool isOn
        {
            get { return settings != null && settings.isOn; }
        }

        protected override void Init()
        {
            base.Init();
            settings = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<TrainingSettings>("settings", null, SETTINGS_NAME, "asset");
            if (settings == null)
            {
                Debug.LogError(SETTINGS_NAME + " not found");
                settings = ScriptableObject.CreateInstance<TrainingSettings>();
            }
            trainingItems = new List<TrainingItem>(settings.trainings);
        }

        public TrainingItem GetTrainingItem(string key)
        {
            return trainingItems.Find(x => x.key == key);
        }

        public void UnlockTrainingItem(string key)
        {
            TrainingItem item = GetTrainingItem(key);
            if (item == null)
            {
                Debug.LogWarning("No training item " + key);
                return;
            }
            item.unlocked = true;
        }

        /// <summary>
        /// True while training is open and an unlocked item whose conditions hold has a level or
        /// its cutscene left to play.
        /// </summary>
        public bool IsAnyTrainingAvailable()
        {
            if (!isOn || !isAvailable)
                return false;

            for (int i = 0; i < trainingItems.Count; i++)
            {
                TrainingItem item = trainingItems[i];
                if (item.unlocked && item.upgrade.IsReady() && (!item.IsCompleted() || item.cutsceneState == CutsceneState.Available))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Unlocks the items whose conditions now hold, and marks earned cutscenes of finished items
        /// as available.
        /// </summary>
        public void CheckItemsConditions()
        {
            if (!isAvailable)
                return;

            for (int i = 0; i < trainingItems.Count; i++)
            {
                TrainingItem item = trainingItems[i];
                if (!item.unlocked && item.upgrade.conditions.Count > 0 && item.upgrade.IsReady())
                    item.unlocked = true;
                if (item.IsCompleted() && item.cutsceneState == CutsceneState.None)
                    item.cutsceneState = CutsceneState.Available;
            }
        }

        /// <summary>
        /// Called after a won training level: counts it for the item being played.
        /// </summary>
        public void TryIncreaseCurrentTrainingItemProgress()
        {
            if (currentTrainingItem == null)
                return;
            currentTrainingItem.OnLevelComplete(LevelLoadController.Match3Type, LevelLoadController.LevelKey);
        }
    }
}
