/*
 * Polls the left mouse button once per call and turns it into pointer down, move and up calls on
 * the adapter it was given.
 */
using UnityEngine;
using Core.InputModule.InputAdapter;

namespace Core.InputModule.DeviceImplementation
{
    public class DesktopInput : IDeviceImplementation
    {
        Vector3 _prevPointPosition;
        IDeviceInputAdapter _adapter;
        
        public DesktopInput(IDeviceInputAdapter adapter)
        {
            _adapter = adapter;
            // Vector2.zero converts implicitly to a Vector3 with z equal to 0.
            _prevPointPosition = Vector2.zero;
        }

        public void Handle()
        {
            // On the press frame GetMouseButton is also true, but _prevPointPosition was just set,
            // so the distance is 0 and no move is sent.
            if(Input.GetMouseButtonDown(0))
            {
                _prevPointPosition = Input.mousePosition;
                _adapter.OnPointerDown(Input.mousePosition);
            }
            
            if(Input.GetMouseButton(0))
            {
                // A move is forwarded only when the cursor has shifted since the last forwarded
                // position, so a still, held button sends nothing.
                var magnitude = (_prevPointPosition - Input.mousePosition).magnitude;
                if (0 < magnitude)
                {
                    _prevPointPosition = Input.mousePosition;
                    _adapter.OnPointerMove(Input.mousePosition);
                }
            }
            
            // Release is forwarded even if no matching press was seen.
            if(Input.GetMouseButtonUp(0))
            {
                _adapter.OnPointerUp(Input.mousePosition);
            }
        }
    }

}
