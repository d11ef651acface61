/*
 * Turns raw pointer positions into game input events aimed at IInputHandler components found by a
 * 2D physics point query. A press on a handler stores per-press state. Moves are forwarded, and a
 * single directional swap is raised once the pointer strays far enough from the press point.
 * Release raises OnPointerUp, and also a click when the press did not swap and ended on the same
 * handler. The stored press is cleared on every release, so calls must come in down, move, up
 * order.
 */
using UnityEngine;
using Core.InputModule.Handlers;
using Match3Engine;

namespace Core.InputModule.InputAdapter
{
    public class DeviceInputAdapter : IDeviceInputAdapter
    {
        IGameInput _adapteeContext;
        InputHandlerData _pressedHandlerData;

        public DeviceInputAdapter(IGameInput adapteeContext)
        {
            _pressedHandlerData = null;
            _adapteeContext = adapteeContext;
        }

        public void OnPointerDown(Vector3 position)
        {
            // A press that hits no handler leaves the stored press untouched, and later moves then
            // do nothing while it is null.
            var handler = GetHandler(position);

            if (handler != null)
            {
                _pressedHandlerData = new InputHandlerData
                {
                    swapped = false,
                    handler = handler,
                    downPressPosition = position
                };

                _adapteeContext.OnPointerDown(handler);
            }
        }

        public void OnPointerMove(Vector3 position)
        {
            if (_pressedHandlerData != null)
            {
                // Delta is measured from the original press point, not from the previous move.
                var delta = position - _pressedHandlerData.downPressPosition;
                _adapteeContext.OnPointerMove(_pressedHandlerData.handler, position);
                // The swapped guard limits each press to one swap; 0.5 is in the same units as the
                // incoming positions.
                if (!_pressedHandlerData.swapped && 0.5f < delta.magnitude)
                {
                    // The dominant axis picks the side, and a tie goes horizontal. Example: delta
                    // (3, -4) gives |3| < |4|, so it is vertical, and negative y gives Bottom.
                    if (Mathf.Abs(delta.x) < Mathf.Abs(delta.y))
                    {
                        if (0 < delta.y)
                        {
                            _adapteeContext.OnPointerSwap(_pressedHandlerData.handler, Side.Top);   
                        }
                        else
                        {
                            _adapteeContext.OnPointerSwap(_pressedHandlerData.handler, Side.Bottom);
                        }
                    }
                    else
                    {
                        if (0<delta.x)
                        {
                            _adapteeContext.OnPointerSwap(_pressedHandlerData.handler, Side.Right);
                        }
                        else
                        {
                            _adapteeContext.OnPointerSwap(_pressedHandlerData.handler, Side.Left);
                        }
                    }

                    // Behind the guard above, this only ever flips false to true.
                    _pressedHandlerData.swapped = !_pressedHandlerData.swapped;
                }   
            }
        }

        public void OnPointerUp(Vector3 position)
        {
            var handler = GetHandler(position);

            if (handler != null)
            {
                _adapteeContext.OnPointerUp(handler);
                // A click needs no swap and release over the same handler that was pressed.
                if (_pressedHandlerData != null && !_pressedHandlerData.swapped && handler == _pressedHandlerData.handler)
                {
                    _adapteeContext.OnPointerClick(handler);
                }
            }

            // Cleared even when the release hits no handler, so no press state carries into the
            // next gesture.
            _pressedHandlerData = null;
        }

        IInputHandler GetHandler(Vector3 position)
        {
            // A zero direction makes this a point test at the position.
            RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero);
            if (hit.transform)
            {
                // Returns null when the hit object has no IInputHandler component.
                return hit.transform.GetComponent<IInputHandler>();
            }

            return null;
        }

        /// <summary>
        /// Holds state for one press only, from down until up.
        /// </summary>
        class InputHandlerData
        {
            public bool swapped;
            public IInputHandler handler;
            public Vector3 downPressPosition;
        }
    }

}
