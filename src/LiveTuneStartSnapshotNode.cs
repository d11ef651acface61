/*
 * Starts a LiveTune snapshot named by snapshotName through LiveTuneController, then finishes in
 * the same Start call.
 */
using UnityEngine;

[Assets.Scripts.Cutscene.NodeGroup("Analytics/LiveTune")]
public class LiveTuneStartSnapshotNode :Assets.Scripts.Cutscene.ActionNode
{
    public string snapshotName;

    public LiveTuneStartSnapshotNode()
    {
    }

    public override void Start()
    {
        base.Start();
        LiveTuneController.StartSnapshot(snapshotName);
        Finish();
    }
}
