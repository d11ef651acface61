/*
 * Reads only the first touch each call and maps its phase to pointer down, move or up calls on the
 * adapter.
 */
using UnityEngine;
using Core.InputModule.InputAdapter;

namespace Core.InputModule.DeviceImplementation
{
    public class TouchInput : IDeviceImplementation
    {
        Touch _touche;
        IDeviceInputAdapter _adapter;
        
        public TouchInput(IDeviceInputAdapter adapter)
        {
            _adapter = adapter;
            // Multi-touch is turned off, so only one finger is tracked and touch 0 is that finger.
            Input.multiTouchEnabled = false;
        }

        public void Handle()
        {
            if(0 < Input.touchCount)
            {
                _touche = Input.GetTouch(0);

                // Stationary and Canceled phases fall through with no call, so a canceled touch
                // sends no OnPointerUp.
                switch(_touche.phase)
                {
                    case TouchPhase.Began:
                        _adapter.OnPointerDown(_touche.position);
                        break;
                    
                    case TouchPhase.Moved:
                        _adapter.OnPointerMove(_touche.position);
                        break;
                    
                    case TouchPhase.Ended:
                        _adapter.OnPointerUp(_touche.position);
                        break;
                }
            }
        }
    }

}
