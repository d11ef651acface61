/*
 * Flies a rocket sprite along a curved path to a target position and then hides it. FlyTo starts
 * the launch animation and both particle systems. It picks a middle control point from the signed
 * angle between the object's right axis and the target direction. It fills a waypoint array
 * through SimpleBezierPath and tweens along it inside a DOTween sequence that waits for the launch
 * animation, plays a sound, flies, and calls Hide on completion. Initialize sets the body sprite
 * by color.
 */
using System;
using DG.Tweening;
using Match3Engine.Builder.Resource;
using Match3Engine.Extension;
using UnityEngine;

namespace Match3Engine
{
	public sealed class DragonRocketFly : FlyAnimation
	{
		public ParticleSystem Fire
		{
			get
			{
				return _fireParticles;
			}
		}
		
		public ParticleSystem Smoke
		{
			get
			{
				return _smokeParticles;
			}
		}
		
		[SerializeField]
		private SpriteRenderer _bodyRenderer;
		[SerializeField]
		private ParticleSystem _fireParticles;
		[SerializeField]
		private ParticleSystem _smokeParticles;
		[SerializeField]
		private Animation _animationController;
		[SerializeField]
		private float _flySpeed = 10f;
		[SerializeField]
		private float _durationTresholdMin = 1f;
		[SerializeField]
		private float _durationTresholdMax = 3f;
		[SerializeField, Range(3, 10)]
		private int _waypointCount = 10;
		
		public Transform forwardPoint;
		public Transform upPoint;
		public Transform downPoint;
	
		/// <summary>
		/// The color value is used directly as an index into the resource's sprite array, so it
		/// must lie within that array.
		/// </summary>
		public void Initialize(int color)
		{
			DragonRocketResource resource = ResourceManager.GetResource<Match3Engine.Builder.Resource.DragonRocketResource>("Match3/DragonRocketFlyResource", String.Empty);
			_bodyRenderer.sprite = resource.sprites[color];
		}
		
		/// <summary>
		/// Returns the whole sequence length: the launch animation delay plus the clamped flight
		/// time. A caller can use it to schedule what follows the hit.
		/// </summary>
		public override float FlyTo(Vector3 targetPosition, Vector3 scale, float timeScale = 1f)
		{
			float startDelay = _animationController.PlayAnimation("StartDragonRocket");
			_fireParticles.Play();
			_smokeParticles.Play();
		
			Sequence showSeq = DOTween.Sequence();
			
			Vector3 relative = targetPosition - transform.position;
			float angle = AngleDir(transform.right, relative);
			float distance = Vector3.Distance(transform.position, targetPosition);
			Vector3[] path = new Vector3[_waypointCount];
			var upOrDowPoint = forwardPoint.position;
			// A target more than 60 degrees above the right axis bends the curve through upPoint,
			// and one more than 60 degrees below bends it through downPoint. Otherwise
			// forwardPoint serves as both middle points.
			if (angle > 60f)
				upOrDowPoint = upPoint.position;
			else if (angle < -60f)
				upOrDowPoint = downPoint.position;

			// The path array has a fixed length of _waypointCount, and GetPath fills it through
			// ref.
			SimpleBezierPath.GetPath(transform.position, forwardPoint.position, upOrDowPoint, targetPosition, ref path);
		
			float duration = distance / _flySpeed;
			// Example with _flySpeed 10: a distance of 25 gives 2.5 s, which is kept. A distance
			// of 5 gives 0.5 s, which is raised to 1 s, and a distance of 40 gives 4 s, which is
			// cut to 3 s.
			float durationTweinnig = Mathf.Clamp(duration, _durationTresholdMin, _durationTresholdMax);
			
			var tweener = transform.DOPath(path, durationTweinnig, PathType.CatmullRom, PathMode.TopDown2D, 10, Color.red)
				.SetLookAt(0.1f)
				.SetEase(Ease.InQuad);

			// The interval goes first so the appended path tween starts only after the launch
			// animation. The sound callback is inserted at that same moment.
			showSeq.AppendInterval(startDelay);
			showSeq.InsertCallback(startDelay, () => AudioAssistant.Shot("Launch3"));
			showSeq.Append(tweener);
			showSeq.OnComplete(Hide);
			showSeq.Play();

			return showSeq.Duration();
		}

		/// <summary>
		/// Vector3.Angle gives an unsigned angle from 0 to 180. The z component of the cross
		/// product supplies the sign. For example, fwd (1,0,0) and target (0,1,0) give a cross of
		/// (0,0,1), which yields +90.
		/// </summary>
		private float AngleDir(Vector3 fwd, Vector3 targetDir)
		{
			Vector3 cross = Vector3.Cross(fwd, targetDir);
			float dot = Vector3.Dot(cross, Vector3.forward);
			return Mathf.Sign(dot) * Vector3.Angle(fwd, targetDir);
		}
		
		private int Sign(Vector3 v1, Vector3 v2)
		{
			Vector3 d = Vector3.Cross(v1, v2);
			
			return d.x < 0 ? -1 : 1;
		}
		
		private void Show()
		{
			_bodyRenderer.enabled = true;
		}
		
		/// <summary>
		/// Smoke emission is switched off rather than the system being stopped, so no new smoke
		/// spawns while existing particles finish their lifetime.
		/// </summary>
		private void Hide()
		{
			_bodyRenderer.enabled = false;
			_fireParticles.Stop();
			ParticleSystem.EmissionModule emissionModule = _smokeParticles.emission;
			emissionModule.enabled = false;
		}
		
		private float GetRotationDirection(float x)
		{
			float sign = Mathf.Sign(x);
			return (sign == 0) ? (sign+1) : sign;
		}
	}
}
