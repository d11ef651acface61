/*
 * Tutorial step that moves and freezes the camera on cameraTarget and pins benchAttach at
 * worldPosition. Update then waits until a click hits UI, or the customize-building window stops
 * being fully closed, before it unfreezes the camera and closes the tutorial window. Update relies
 * on the camera controller and window that OnOpen caches, so OnOpen must run first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIFUEObjectRecustomization : UIFUEObject
{
    public UIMapAttachedElement benchAttach;

    public Vector3 cameraTarget;

    public Vector3 worldPosition;

    private GraphicRaycaster _graphicRaycaster;

    private UICustomizeBuildingWindow _customizeBuildingWindow;

    private readonly List<RaycastResult> _cachedList = new List<RaycastResult>();
    
    private CameraController cameraController;

    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        base.OnOpen(fueWindow);

        cameraController = CameraController.Instance;
        cameraController.MoveCameraByTargetPosition(cameraTarget, cameraController.defaultLerpValue);
        cameraController.IsFreezed = true;

        benchAttach.enabled = true;

        benchAttach.SetTarget(null, worldPosition);

        _graphicRaycaster = UIMainController.Instance.GetComponent<GraphicRaycaster>();
        _customizeBuildingWindow = UIMainController.Instance.GetWindow<UICustomizeBuildingWindow>("CustomizeBuilding");
    }

    void Update()
    {
        // Because && binds tighter than ||, either a click that lands on UI or the customize
        // window beginning to open ends the step. Disabling the component stops Update, so this
        // block runs once.
        if (Input.GetMouseButtonDown(0) && CheckUIRaycast(Input.mousePosition) || !_customizeBuildingWindow.IsWindowCompletelyClosed())
        {
            this.enabled = false;
            cameraController.IsFreezed = false;
            _fueWindow.CloseWindow();
        }
    }
        
    private bool CheckUIRaycast(Vector2 screenPoint)
    {
        if (_graphicRaycaster == null)
            return false;

        // Only graphics under this one raycaster are tested, and any hit counts as a UI click. The
        // cached list is reused so no new list is made per click.
        var pointerEventData = new PointerEventData(null)
        {
            position = screenPoint
        };
            
        _cachedList.Clear();
        _graphicRaycaster.Raycast(pointerEventData, _cachedList);
            
        return _cachedList.Any();
    }
}
