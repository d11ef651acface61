/*
 * Calls LiveTuneController.EndSnapshot and completes in the same Start call, so the cutscene does
 * not wait on it.
 */
using UnityEngine;

[Assets.Scripts.Cutscene.NodeGroup("Analytics/LiveTune")]
public class LiveTuneEndSnapshotNode :Assets.Scripts.Cutscene.ActionNode
{
    public LiveTuneEndSnapshotNode()
    {
    }

    public override void Start()
    {
        base.Start();
        LiveTuneController.EndSnapshot();
        Finish();
    }
}
