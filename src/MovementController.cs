using UnityEngine;

/// <summary>
/// Walks a character in a straight line to a target point, turning it along the way, and turns it
/// to a final direction on arrival. Directions follow CharacterSystem.MovementController.
/// </summary>
public class MovementController : MonoBehaviour
{
    public const string WALK_ANIMATION = "Walk";

    public float defaultSpeed = 1.5f;

    /// <summary>
    /// Degrees per second for a smooth turn.
    /// </summary>
    public float rotationSpeed = 540f;

    private Vector3 _target;
    private float _speed;
    private int _directionAfter = -1;
    private bool _destroyOnArrive;
    private string _lastTargetPointName = string.Empty;
    private float _targetAngle;
    private bool _rotating;

    public bool IsMoving { get; private set; }

    private CharacterSystem.CharacterAnimController AnimController
    {
        get { return GetComponent<CharacterSystem.CharacterAnimController>(); }
    }

    public void MoveToTarget(Vector3 target, float speed, int directionAfter = -1, bool destroyOnArrive = false)
    {
        _target = new Vector3(target.x, transform.position.y, target.z);
        _speed = speed > 0f ? speed : defaultSpeed;
        _directionAfter = directionAfter;
        _destroyOnArrive = destroyOnArrive;
        IsMoving = true;

        Vector3 delta = _target - transform.position;
        if (delta.sqrMagnitude > 0.0001f)
            RotateTo(Mathf.Atan2(delta.x, delta.z) * Mathf.Rad2Deg, false);

        CharacterSystem.CharacterAnimController anim = AnimController;
        if (anim != null)
            anim.PlayBoolAnimation(WALK_ANIMATION, true);
    }

    /// <summary>
    /// Walks to the navigation point of that name. For an unknown name the character does not
    /// move.
    /// </summary>
    public void MoveToTarget(string pointName, float speed, int directionAfter = -1, bool destroyOnArrive = false)
    {
        Vector3 position;
        if (PathfinderManager.Instance == null || !PathfinderManager.Instance.TryGetPoint(pointName, out position))
        {
            Debug.LogWarningFormat("{0}: no navigation point {1}", name, pointName);
            IsMoving = false;
            return;
        }
        _lastTargetPointName = pointName;
        MoveToTarget(position, speed, directionAfter, destroyOnArrive);
    }

    public string GetLastTargetPointName()
    {
        return _lastTargetPointName;
    }

    public void SetDirection(int direction)
    {
        if (direction < 0)
            return;
        RotateTo(CharacterSystem.MovementController.GetAngleFromDirection(direction), false);
    }

    public void SetDirectionImmediate(int direction)
    {
        if (direction < 0)
            return;
        RotateTo(CharacterSystem.MovementController.GetAngleFromDirection(direction), true);
    }

    /// <summary>
    /// Walks here always go straight to their target, named point or position, so there are no
    /// waypoints to leave out; a cutscene's walks are the same with or without the flag.
    /// </summary>
    public void SetIgnoreWaypoints(bool ignore)
    {
    }

    /// <summary>
    /// Stops where the character stands and still turns it to the direction asked for on arrival.
    /// </summary>
    public void Stop()
    {
        if (!IsMoving)
            return;
        EndMove(false);
    }

    /// <summary>
    /// Stops at once without the final turn or the removal on arrival.
    /// </summary>
    public void ForceStop()
    {
        IsMoving = false;
        _rotating = false;
        _destroyOnArrive = false;
        CharacterSystem.CharacterAnimController anim = AnimController;
        if (anim != null)
            anim.PlayBoolAnimation(WALK_ANIMATION, false);
    }

    /// <summary>
    /// Forgets the current walk, as for a character placed anew.
    /// </summary>
    public void ResetMovement()
    {
        ForceStop();
        _directionAfter = -1;
        _lastTargetPointName = string.Empty;
    }

    private void Update()
    {
        if (IsMoving)
        {
            transform.position = Vector3.MoveTowards(transform.position, _target, _speed * Time.deltaTime);
            if ((transform.position - _target).sqrMagnitude < 0.0001f)
            {
                EndMove(true);
            }
        }

        if (_rotating)
        {
            Vector3 euler = transform.eulerAngles;
            float angle = Mathf.MoveTowards(euler.y, euler.y + DeltaAngle(euler.y, _targetAngle), rotationSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Euler(euler.x, angle, euler.z);
            if (Mathf.Abs(DeltaAngle(angle, _targetAngle)) < 0.5f)
            {
                transform.rotation = Quaternion.Euler(euler.x, _targetAngle, euler.z);
                _rotating = false;
            }
        }
    }

    private void EndMove(bool arrived)
    {
        IsMoving = false;
        CharacterSystem.CharacterAnimController anim = AnimController;
        if (anim != null)
            anim.PlayBoolAnimation(WALK_ANIMATION, false);

        SetDirection(_directionAfter);

        if (arrived && _destroyOnArrive)
        {
            _destroyOnArrive = false;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The shortest signed turn from one yaw to another, in -180 to 180 degrees.
    /// </summary>
    private static float DeltaAngle(float current, float target)
    {
        float delta = Mathf.Repeat(target - current, 360f);
        return delta > 180f ? delta - 360f : delta;
    }

    private void RotateTo(float angle, bool immediate)
    {
        _targetAngle = angle;
        if (immediate)
        {
            Vector3 euler = transform.eulerAngles;
            transform.rotation = Quaternion.Euler(euler.x, angle, euler.z);
            _rotating = false;
        }
        else
        {
            _rotating = true;
        }
    }
}
