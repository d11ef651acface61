/// <summary>
/// On even-numbered levels, StartLevel also starts the snapshot named Match3 and sets a flag that
/// EndSession checks before ending the snapshot.
/// </summary>
public class LiveTuneMatch3TaskLogic : Match3Engine.Match3TaskLogic
{
    public const string MATCH3_SNAPSHOT_NAME = "Match3";

    bool started;

    public override void StartLevel()
    {
        base.StartLevel();
        if (Match3Engine.LevelLoadController.CurrentLevel % 2 == 0)
        {
            LiveTuneController.StartSnapshot(MATCH3_SNAPSHOT_NAME);
            started = true;
        }
    }

    public override void EndSession()
    {
        if (started)
        {
            LiveTuneController.EndSnapshot();
        }
    }
}
