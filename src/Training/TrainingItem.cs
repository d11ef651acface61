using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;

namespace Training
{
    /// <summary>
    /// One animal training: a run of match-3 levels of its own type and key, unlocked by the story,
    /// ending with a cutscene once every level is played.
    /// </summary>
    public class TrainingItem : ScriptableObject
    {
        public const string CUTSCENES_PATH = "Training/TrainingActionsScriptableObjects";

        public string key;
        public string iconName;
        public bool unlocked;
        public CutsceneState cutsceneState;
        public UpgradableItemWithConditions upgrade;

        private Sprite _icon;

        /// <summary>
        /// The icon from commonresources Training, named by iconName.
        /// </summary>
        public Sprite icon
        {
            get
            {
                if (_icon == null && !string.IsNullOrEmpty(iconName))
                    _icon = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "Training", iconName, "png", true);
                return _icon;
            }
        }

        public bool IsCompleted()
        {
            return upgrade.upgrade.currentProgress >= upgrade.upgrade.progress;
        }

        /// <summary>
        /// Plays the next level of the training, if any is left.
        /// </summary>
        public void PlayAction()
        {
            upgrade.upgrade.PlayLevel(() => TrainingController.Instance.currentTrainingItem = this);
        }

        /// <summary>
        /// Plays the closing cutscene once it is earned; afterwards it counts as viewed.
        /// </summary>
        public void PlayCutSceneAction()
        {
            if (cutsceneState != CutsceneState.Available)
                return;

            cutsceneState = CutsceneState.Viewed;
            if (!string.IsNullOrEmpty(upgrade.cutsceneObjectName))
            {
                MonoSingleton<ActionManager>.Instance.ReadFromScriptableObject(CUTSCENES_PATH, upgrade.cutsceneObjectName, new Quest(), true);
                MonoSingleton<ActionManager>.Instance.DoStart();
            }
        }

        /// <summary>
        /// Counts a won level of this training; the last one makes the cutscene available.
        /// </summary>
        public void OnLevelComplete(Match3Engine.Match3Type type, string levelKey)
        {
            upgrade.upgrade.TryIncreaseProgressByLevelComplete(type, levelKey, () =>
            {
                if (IsCompleted() && cutsceneState == CutsceneState.None)
                    cutsceneState = CutsceneState.Available;
            });
        }
    }
}
