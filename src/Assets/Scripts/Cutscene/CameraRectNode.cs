/*
 * Applies useLock to the camera rect lock when the node finishes. Start finishes at once, and
 * ForceFinish applies the same lock.
 */
using System;

namespace Assets.Scripts.Cutscene
{
  [Serializable]
  [NodeGroup ( "Camera" )]
  public class CameraRectNode : ActionNode
  {
    public bool useLock;

    public void LockCamera()
    {
      CameraController.Instance.LockCameraRect ( this.useLock );
    }

    public override void Start()
    {
      base.Start();
      Finish();
    }

    public override void ForceFinish()
    {
      base.ForceFinish();
      LockCamera();
    }

    public override void Finish()
    {
      base.Finish();
      LockCamera();
    }
  }
}
