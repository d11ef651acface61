/*
 * Tracker event that is ready once the tutorial key is recorded as completed in the stored FUE
 * data of StorageController.
 */
namespace CyleTra
{
    using Assets.Scripts.Core;
    using Assets.Scripts.Cutscene;

    public class TrackerTutorialCompletedEvent : TrackerEvent
    {
        public string tutorialKey;

        public override bool IsReady()
        {
            return MonoSingleton<StorageController>.Instance.data.fueData.IsFueCompleted(tutorialKey);
        }
    }
}
