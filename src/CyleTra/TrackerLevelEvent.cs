/*
 * Tracker event that is ready when the level condition matches the current match-3 type, key and
 * level id read from Match3AnalyiticsController.
 */
namespace CyleTra
{
    using Assets.Scripts.Cutscene;

    public class TrackerLevelEvent : TrackerEvent
    {
        public LevelCondition level;

        public override bool IsReady()
        {
            return level.IsEqual(MonoSingleton<Match3AnalyiticsController>.Instance.match3Type, MonoSingleton<Match3AnalyiticsController>.Instance.match3Key, MonoSingleton<Match3AnalyiticsController>.Instance.levelId);
        }
    }
}
