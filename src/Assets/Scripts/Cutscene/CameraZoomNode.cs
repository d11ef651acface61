/*
 * Zooms the camera to zoomValue. An instant zoom finishes the node at once; an animated zoom
 * leaves it to Update, which finishes when the controller stops zooming.
 */
using System;

namespace Assets.Scripts.Cutscene
{
  [Serializable]
  [NodeGroup ( "Camera" )]
  public class CameraZoomNode : ActionNode
  {
    public float zoomValue;
    public bool  immediately;

    private CameraController _cameraController;

    public override void Start()
    {
      base.Start();
      _cameraController = CameraController.Instance;
      if(immediately)
      {   
        _cameraController.ZoomCameraImmediately(zoomValue);
        Finish();
      }
      else
      {
        _cameraController.ZoomCamera(zoomValue);
      }
    }

    public override void Update()
    {
      if(!_cameraController.IsZooming)
        Finish();
    }
  }
}
