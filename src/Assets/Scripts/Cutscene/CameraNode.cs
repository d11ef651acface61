/*
 * Moves the camera to a character, a named scene object or a fixed map point, and finishes when
 * the CameraController stops moving toward its target. The camera is frozen from Start until
 * Finish. Finish also resets the camera speed and, when DetachCamera is set, drops the followed
 * transform.
 */
using System;
using System.ComponentModel;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
  [Serializable]
  [NodeGroup ( "Camera" )]
  public class CameraNode : ActionNode
  {
    public float x;
    public float y;
    #region Target

    //Move to specific character
    [DefaultValue("")]
    [Tooltip("Character name")]
    public string CharacterToFollow;

    //Move to specific gameObject
    [Tooltip("GameObject name\n(if \"CharacterToFollow\" null or empty)")]
    [DefaultValue("")]
    public string ObjectToFollow;

    public bool DetachCamera;
    #endregion
    
    /// <summary>
    /// x maps to world x and y to world z at height 0; e.g. x 4, y -2 gives (4, 0, -2).
    /// </summary>
    public Vector3 Target { get { return new Vector3 ( x, 0, y ); } }

    public float Speed = 1;

    private CameraController _cameraController;

    public override void Start ()
    {
      base.Start ();

      _cameraController = CameraController.Instance;
      _cameraController.IsFreezed = true;

      // CharacterToFollow takes priority over ObjectToFollow. A name that matches nothing leaves
      // the camera target unchanged, and Update ends the node once the controller reports it is
      // not moving.
      if (!string.IsNullOrEmpty(CharacterToFollow))
      {
        var character = MonoSingleton<GameController>.Instance.GetCharacterByName(CharacterToFollow, true);
        if (character)
        {
          _cameraController.SetTargetTransform(character.transform,
            _cameraController.defaultLerpValue * Speed);
        }
      }
      else if (!string.IsNullOrEmpty(ObjectToFollow))
      {
        var character = GameObject.Find(ObjectToFollow);
        if (character)
        {
          _cameraController.SetTargetTransform(character.transform,
            _cameraController.defaultLerpValue * Speed);
        }
      }
      else
      {
        // Speed scales the controller's default lerp value, so Speed 2 doubles it and Speed 0.5
        // halves it.
        _cameraController.MoveCameraByTargetPosition(Target, _cameraController.defaultLerpValue * Speed);
      }
    }

    public override void Finish ()
    {
      base.Finish ();

		if (DetachCamera)
          _cameraController.ResetTargetTransform();
      _cameraController.IsFreezed = false;
      _cameraController.ResetSpeed();
    }

    public override void Update ()
    {
      if (!_cameraController.IsMovingToTarget)
        Finish ();
    }
  }
}
