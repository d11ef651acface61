/*
 * Moves training state between TrainingController and the save. Update copies the controller's two
 * flags and each item's key, unlocked flag and cutscene state into this object. Apply writes them
 * back, matching items by key.
 */
using System;
using System.Collections.Generic;
using Training;

/// <summary>
/// Save section of the training tab: whether it is open, whether its tutorial was seen, and each
/// item's unlock and cutscene state.
/// </summary>
[Serializable]
public class TrainingData : BaseData
{
    [Serializable]
    public struct STrainingItem
    {
        public string key;
        public bool unlocked;
        public CutsceneState cutsceneState;
    }

    public bool isAvailable;
    public bool isTrainingFUEWatched;
    public List<STrainingItem> items = new List<STrainingItem>();

    public override void Update()
    {
        TrainingController controller = MonoSingleton<TrainingController>.Instance;
        isAvailable = controller.isAvailable;
        isTrainingFUEWatched = controller.isTrainingFUEWatched;
        // The list is cleared first so that repeated Update calls do not duplicate entries.
        items.Clear();
        foreach (TrainingItem item in controller.trainingItems)
        {
            items.Add(new STrainingItem { key = item.key, unlocked = item.unlocked, cutsceneState = item.cutsceneState });
        }
    }

    public override void Apply()
    {
        // base.Apply runs before the controller is written.
        base.Apply();
        TrainingController controller = MonoSingleton<TrainingController>.Instance;
        controller.isAvailable = isAvailable;
        controller.isTrainingFUEWatched = isTrainingFUEWatched;
        foreach (STrainingItem saved in items)
        {
            TrainingItem item = controller.GetTrainingItem(saved.key);
            if (item == null)
            {
                // A saved key with no matching item is skipped. Items missing from the save keep
                // their current values.
                continue;
            }
            item.unlocked = saved.unlocked;
            item.cutsceneState = saved.cutsceneState;
        }
    }
}
