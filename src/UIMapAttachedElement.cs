/*
 * Keeps a UI element positioned over a point in the world. Every LateUpdate it projects the
 * target's position plus an offset to screen pixels through the main camera, scales the result to
 * the parent rect's size and writes it as anchoredPosition. When a borders rect is assigned, the
 * result is clamped so the element stays inside it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMapAttachedElement : MonoBehaviour
{
    public RectTransform parentRectTransform;
    public RectTransform bordersRectTransform;
    public RectTransform elementRectTransform;

    protected bool _useBordersRect;

    public CameraController _cachedCameraController;

    Transform _targetTransform;
    Vector3 _offset;

    void Start()
    {
        this._cachedCameraController = CameraController.Instance;
        // The assigned-object test is turned into a bool once, at Start; assigning
        // bordersRectTransform later does not enable clamping.
        _useBordersRect = bordersRectTransform;
    }

    public void SetTarget(Transform targetTransform, Vector3 offset = default)
    {
        this._targetTransform = targetTransform;
        _offset = offset;
    }

    protected Vector3 GetMapPosition()
    {
        // With no target, the offset alone is used as the world position.
        return _targetTransform != null ? _targetTransform.position + _offset : _offset;
    }

    protected virtual void UpdateState()
    {
        UpdatePosition();
    }

    void UpdatePosition()
    {
        if (CameraController.Instance == null)
        {
            return; 
        }

        if (!_cachedCameraController)
        {
            _cachedCameraController = CameraController.Instance;
        }

        RectTransform thisRectTransform = transform as RectTransform;
        
        Vector3 screenPosition = _cachedCameraController.MainCamera.WorldToScreenPoint(GetMapPosition());

        Rect parentRectTransformRect = parentRectTransform.rect;
        // Pixels are scaled by parent size over screen size: with a parent width of 1080 on a
        // 2160-pixel-wide screen, x 1000 becomes 500. This lines up only when the element's
        // anchors sit at the parent's lower-left corner.
        thisRectTransform.anchoredPosition = new Vector2(
                                                            parentRectTransformRect.width * screenPosition.x / Screen.width, 
                                                            parentRectTransformRect.height * screenPosition.y / Screen.height);

        if (_useBordersRect)
        {
            Rect bordersRectTransformRect = bordersRectTransform.rect;
            Rect thisElementRectTransformRect = elementRectTransform.rect;
            // X is clamped between the borders' left offset and their width plus right offset
            // minus the element width; y between the bottom offset and the height minus top offset
            // minus the element height.
            thisRectTransform.anchoredPosition = new Vector2(
                Mathf.Clamp(thisRectTransform.anchoredPosition.x, bordersRectTransform.offsetMin.x, 
                    bordersRectTransformRect.width + bordersRectTransform.offsetMax.x - thisElementRectTransformRect.width),
                Mathf.Clamp(thisRectTransform.anchoredPosition.y, bordersRectTransform.offsetMin.y,
                    bordersRectTransformRect.height - bordersRectTransform.offsetMax.y - thisElementRectTransformRect.height));
        }

    }

    public virtual void LateUpdate()
    {
        UpdateState();
    }
}
