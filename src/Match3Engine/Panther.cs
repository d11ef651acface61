/*
 * Chip that walks between slots and drives an Animator through triggers. Awake hashes every
 * parameter name once. MoveTo starts a coroutine that fires a move trigger for the direction from
 * the current slot to the target slot. The coroutine then steps the transform toward the target
 * each frame, places the panther in the target slot and calls back with both slots.
 * SetLookDirection and Meow only fire triggers.
 */
namespace Match3Engine
{
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using global::Core.InputModule.Handlers;

public class Panther : Chip
{
    [SerializeField]
    private Animator _animator;
    private Vector2 _lookDirection;

    private int _meowHash;
    private int _moveSpeedMultiplierHash;

    private int _lookRightHash;
    private int _lookLeftHash;
    private int _lookUpHash;
    private int _lookDownHash;

    private int _moveRightHash;
    private int _moveLeftHash;
    private int _moveUpHash;
    private int _moveDownHash;

    public float moveSpeed = 5f;

    protected override void Awake()
    {
        _meowHash = Animator.StringToHash("meow");
        _moveSpeedMultiplierHash = Animator.StringToHash("moveSpeedMultiplier");

        _lookRightHash = Animator.StringToHash("lookRight");
        _lookLeftHash = Animator.StringToHash("lookLeft");
        _lookUpHash = Animator.StringToHash("lookUp");
        _lookDownHash = Animator.StringToHash("lookDown");

        _moveRightHash = Animator.StringToHash("moveRight");
        _moveLeftHash = Animator.StringToHash("moveLeft");
        _moveUpHash = Animator.StringToHash("moveUp");
        _moveDownHash = Animator.StringToHash("moveDown");
    }

    /// <summary>
    /// Empty overrides, so Chip's own Update and OnDestroy bodies do not run for a panther.
    /// </summary>
    protected override void OnDestroy()
    {
    }

    protected override void Update()
    {
    }

    public void MoveTo(Slot target, UnityAction<Slot, Slot> callback)
    {
        // The starting slot is read now, before the panther moves, and is passed to the callback
        // as the first slot.
        StartCoroutine(MoveToRoutine(parentSlot.slot, target, callback));
    }

    public void Meow()
    {
        _animator.SetTrigger(_meowHash);
    }

    protected override bool DoClick(IHandlerVisitor visitor)
    {
        visitor.OnClick(this);
        return true;
    }

    private IEnumerator MoveToRoutine(Slot fromSlot, Slot toSlot, UnityAction<Slot, Slot> callback)
    {
        var targetPosition = toSlot.transform.position;
        var moveDirection = targetPosition - fromSlot.transform.position;
        SetMoveDirection(moveDirection);

        while (transform.position != targetPosition)
        {
            // Read every frame, so the animator's moveSpeedMultiplier parameter changes the
            // walking pace.
            var speedMultiplier = _animator.GetFloat(_moveSpeedMultiplierHash);

            // MoveTowards never overshoots, so once the remaining distance fits in one step it
            // lands exactly on the target and the loop ends.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition,
                moveSpeed * speedMultiplier * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        // SetChip is called only after arrival, and the callback runs after it.
        toSlot.SetChip(this);

        callback?.Invoke(fromSlot, toSlot);
    }

    public void SetLookDirection(Vector2 direction)
    {
        if (0 < direction.sqrMagnitude)
        {
            _lookDirection = direction;

            // Horizontal takes priority: (1, 1) fires lookRight, and only a purely vertical vector
            // fires up or down. A zero vector fires nothing and keeps the previous look direction.
            if (0 < direction.x)
            {
                _animator.SetTrigger(_lookRightHash);
            }
            else if (direction.x < 0)
            {
                _animator.SetTrigger(_lookLeftHash);
            }
            else if (0 < direction.y)
            {
                _animator.SetTrigger(_lookUpHash);
            }
            else if (direction.y < 0)
            {
                _animator.SetTrigger(_lookDownHash);
            }
        }
    }

    public void SetMoveDirection(Vector2 direction)
    {
        // Same priority as SetLookDirection: a move from (0, 0) to (-1, 2) fires moveLeft.
        if (0 < direction.sqrMagnitude)
        {
            if (0 < direction.x)
            {
                _animator.SetTrigger(_moveRightHash);
            }
            else if (direction.x < 0)
            {
                _animator.SetTrigger(_moveLeftHash);
            }
            else if (0 < direction.y)
            {
                _animator.SetTrigger(_moveUpHash);
            }
            else if (direction.y < 0)
            {
                _animator.SetTrigger(_moveDownHash);
            }
        }
    }
}
}
