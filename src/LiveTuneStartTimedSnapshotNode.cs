/*
 * Starts a timed LiveTune snapshot, passing snapshotName and duration to LiveTuneController
 * unchanged, then finishes in the same Start call. That controller decides the unit of duration.
 */
using UnityEngine;

[Assets.Scripts.Cutscene.NodeGroup("Analytics/LiveTune")]
public class LiveTuneStartTimedSnapshotNode :Assets.Scripts.Cutscene.ActionNode
{
    public string snapshotName;
    public long duration;


    public LiveTuneStartTimedSnapshotNode()
    {
    }

    public override void Start()
    {
        base.Start();
        LiveTuneController.StartTimedSnapshot(snapshotName, duration);
        Finish();
    }
}
