using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The zoo camera. It eases towards a target point or follows a target object, zooms between
/// minOrthographicSize and maxOrthographicSize, and pans when the player drags; a long press on a
/// customizable object reaches its CustomizeInteract. It outlives scene loads and is switched off
/// while a match-3 level is played.
/// </summary>
public class CameraController : MonoSingleton<CameraController>
{
    public float defaultLerpValue = 0.1f;

    public float minOrthographicSize = 4f;

    public float maxOrthographicSize = 12f;

    /// <summary>
    /// Orthographic size units per second of an animated zoom.
    /// </summary>
    public float zoomSpeed = 8f;

    /// <summary>
    /// The area the camera's focus stays in while the camera rect is locked.
    /// </summary>
    public Rect cameraRect = new Rect(-50f, -50f, 100f, 100f);

    /// <summary>
    /// The camera's position relative to the point it looks at; the camera looks down at 45
    /// degrees towards +Z, along this offset.
    /// </summary>
    public Vector3 focusOffset = new Vector3(0f, 20f, -20f);

    /// <summary>
    /// Screen pixels a press may move and still count as held in place.
    /// </summary>
    public float pressMoveTolerance = 10f;

    private Camera _camera;
    private float _lerpValue;
    private Vector3 _targetPosition;
    private Transform _targetTransform;
    private float _targetSize;
    private bool _lockRect;
    private bool _dragging;
    private Vector3 _lastMousePosition;
    private CustomizeInteract _pressed;
    private float _pressStartTime;
    private Vector3 _pressPosition;

    public bool IsFreezed { get; set; }

    public bool IsMovingToTarget { get; private set; }

    public bool IsZooming { get; private set; }

    public Camera MainCamera
    {
        get
        {
            if (_camera == null)
            {
                _camera = GetComponent<Camera>();
                if (_camera == null)
                    _camera = gameObject.AddComponent<Camera>();
            }
            return _camera;
        }
    }

    protected override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        _lerpValue = defaultLerpValue;
        _targetSize = MainCamera.orthographicSize;
        // The zoo's camera is the main camera, as the field camera is in a level.
        gameObject.tag = "MainCamera";
        transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        // Taps on the map reach the objects under them through the camera's physics raycaster.
        if (GetComponent<PhysicsRaycaster>() == null)
            gameObject.AddComponent<PhysicsRaycaster>();
    }

    public void Enable()
    {
        MainCamera.enabled = true;
    }

    public void Disable()
    {
        MainCamera.enabled = false;
        _dragging = false;
    }

    /// <summary>
    /// Eases the camera to look at target; lerpValue is the share of the way covered each frame.
    /// </summary>
    public void MoveCameraByTargetPosition(Vector3 target, float lerpValue)
    {
        _targetTransform = null;
        _targetPosition = ClampFocus(new Vector3(target.x, 0f, target.z));
        _lerpValue = lerpValue;
        IsMovingToTarget = true;
    }

    /// <summary>
    /// Follows the target until ResetTargetTransform.
    /// </summary>
    public void SetTargetTransform(Transform target, float lerpValue)
    {
        _targetTransform = target;
        _lerpValue = lerpValue;
        IsMovingToTarget = target != null;
    }

    public void ResetTargetTransform()
    {
        _targetTransform = null;
    }

    public void ResetSpeed()
    {
        _lerpValue = defaultLerpValue;
    }

    /// <summary>
    /// Zooms to a level from 0, the closest, to 1, the farthest.
    /// </summary>
    public void ZoomCamera(float zoomValue)
    {
        _targetSize = Mathf.Lerp(minOrthographicSize, maxOrthographicSize, zoomValue);
        IsZooming = !Mathf.Approximately(MainCamera.orthographicSize, _targetSize);
    }

    public void ZoomCameraImmediately(float zoomValue)
    {
        _targetSize = Mathf.Lerp(minOrthographicSize, maxOrthographicSize, zoomValue);
        MainCamera.orthographicSize = _targetSize;
        IsZooming = false;
    }

    public void LockCameraRect(bool useLock)
    {
        _lockRect = useLock;
        if (useLock)
            SetFocus(ClampFocus(GetFocus()));
    }

    private void LateUpdate()
    {
        if (!MainCamera.enabled)
            return;

        UpdateZoom();
        UpdatePress();

        if (_targetTransform != null)
        {
            _targetPosition = ClampFocus(new Vector3(_targetTransform.position.x, 0f, _targetTransform.position.z));
            IsMovingToTarget = MoveFocus();
            return;
        }

        if (IsMovingToTarget)
        {
            IsMovingToTarget = MoveFocus();
            return;
        }

        if (!IsFreezed)
            UpdateDrag();
    }

    /// <summary>
    /// A press held on a customizable object reports its duration each frame; moving away or
    /// releasing breaks it, even while the camera moves. A frozen camera starts no press.
    /// </summary>
    private void UpdatePress()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            _pressed = !IsFreezed && Physics.Raycast(MainCamera.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.GetComponentInParent<CustomizeInteract>() : null;
            _pressStartTime = Time.unscaledTime;
            _pressPosition = Input.mousePosition;
            return;
        }

        if (_pressed == null)
            return;

        PointerEventData eventData = new PointerEventData(null) { position = Input.mousePosition };
        if (!Input.GetMouseButton(0) || (Input.mousePosition - _pressPosition).magnitude > pressMoveTolerance)
        {
            _pressed.OnBreakPress(eventData);
            _pressed = null;
            return;
        }
        _pressed.OnPress(eventData, Time.unscaledTime - _pressStartTime);
    }

    /// <summary>
    /// Moves the focus a step towards the target; false once it has arrived.
    /// </summary>
    private bool MoveFocus()
    {
        Vector3 focus = Vector3.Lerp(GetFocus(), _targetPosition, _lerpValue);
        if ((focus - _targetPosition).sqrMagnitude < 0.0001f)
        {
            SetFocus(_targetPosition);
            return false;
        }
        SetFocus(focus);
        return true;
    }

    private void UpdateZoom()
    {
        if (!IsZooming)
            return;
        MainCamera.orthographicSize = Mathf.MoveTowards(MainCamera.orthographicSize, _targetSize, zoomSpeed * Time.deltaTime);
        if (Mathf.Approximately(MainCamera.orthographicSize, _targetSize))
            IsZooming = false;
    }

    private void UpdateDrag()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _dragging = true;
            _lastMousePosition = Input.mousePosition;
            return;
        }

        if (!Input.GetMouseButton(0))
        {
            _dragging = false;
            return;
        }

        if (!_dragging)
            return;

        Vector3 from = MainCamera.ScreenToWorldPoint(_lastMousePosition);
        Vector3 to = MainCamera.ScreenToWorldPoint(Input.mousePosition);
        _lastMousePosition = Input.mousePosition;
        Vector3 delta = from - to;
        SetFocus(ClampFocus(GetFocus() + new Vector3(delta.x, 0f, delta.z)));
    }

    private Vector3 GetFocus()
    {
        return transform.position - focusOffset;
    }

    private void SetFocus(Vector3 focus)
    {
        transform.position = focus + focusOffset;
    }

    private Vector3 ClampFocus(Vector3 focus)
    {
        if (!_lockRect)
            return focus;
        return new Vector3(Mathf.Clamp(focus.x, cameraRect.xMin, cameraRect.xMax), focus.y, Mathf.Clamp(focus.z, cameraRect.yMin, cameraRect.yMax));
    }
}
