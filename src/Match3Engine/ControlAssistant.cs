/*
 * Serves as the central input hub. Each frame, the device implementation (touch on mobile
 * platforms, desktop otherwise) reports screen pointer events. These are converted to world space,
 * broadcast on public events and passed to a DeviceInputAdapter, which calls back through
 * IGameInput with the targeted handler. That handler receives the current visitor, so the active
 * visitor decides what a click or swipe does. A lock counter swaps in LockInputHandlerVisitor
 * while any lock is held.
 */
using UnityEngine;
using Core.InputModule.DeviceImplementation;
using Core.InputModule.Handlers;
using UnityEngine.Events;
using Core.InputModule;
using Core.InputModule.InputAdapter;

namespace Match3Engine
{
    public class ControlAssistant : MonoBehaviour, global::Core.InputModule.InputAdapter.IDeviceInputAdapter, global::Core.InputModule.InputAdapter.IGameInput
    {
        [SerializeField]
        Camera controlCamera;

        /// <summary>
        /// Assigned in Awake. Every static member dereferences it, so they all need this component
        /// to be awake first.
        /// </summary>
        public static ControlAssistant main;
        public static bool IsInputLocked { get { return main._lockCount > 0; } }

        public event UnityAction<Vector2> OnPointerDownEvent;
        public event UnityAction<Vector2> OnPointerUpEvent;
        public event UnityAction<Vector2> OnPointerMoveEvent;

        /// <summary>
        /// Number of outstanding input locks. Awake starts it at 1, so input stays locked until the
        /// first UnlockInput.
        /// </summary>
        int _lockCount;
        IHandlerVisitor _handleVisitor;
        private IDeviceImplementation _inputDeviceImpl;
        private IDeviceInputAdapter _deviceInputAdapter;

        /// <summary>
        /// Only the transition from unlocked to locked switches the visitor; nested calls just
        /// count. For example, Lock, Lock, Unlock leaves the count at 1, and input is still locked.
        /// </summary>
        public static void LockInput()
        {
            if (main._lockCount <= 0)
            {
                main.SetVisitor(LockInputHandlerVisitor.GetInstance());
                HUDController.DisableButtons();
            }

            main._lockCount++;
        }

        public static void UnlockInput()
        {
            main._lockCount--;

            if (main._lockCount <= 0)
            {
                main.SetVisitor(DefaultHandlerVisitor.GetInstance());
                HUDController.EnableButtons();
            }
        }

        /// <summary>
        /// Forces the count to 1 so that a single unlock drops it to 0 and restores the default
        /// visitor, however deeply the locks were nested.
        /// </summary>
        public static void UnlockAllInput()
        {
            main._lockCount = 1;
            UnlockInput();
        }

        void Awake()
        {
            main = this;
            _lockCount = 1;

            // Assigned directly, without OnActivate, as the starting visitor.
            _handleVisitor = DefaultHandlerVisitor.GetInstance();
            _deviceInputAdapter = new DeviceInputAdapter(this);
            if (Application.isMobilePlatform)
            {
                _inputDeviceImpl = new TouchInput(this);
            }
            else
            {
                _inputDeviceImpl = new DesktopInput(this);
            }
        }

        void Start()
        {
            controlCamera = (controlCamera == null) ? Camera.main : controlCamera;
        }

        void Update()
        {
            if (0 <= Time.timeScale)
            {
                _inputDeviceImpl.Handle();
            }
        }

        /// <summary>
        /// The old visitor is deactivated before the new one is activated. A visitor that needs
        /// state, such as the swap rocket visitor, must be prepared through its GetInstance call
        /// before this runs.
        /// </summary>
        public void SetVisitor(IHandlerVisitor visitor)
        {
            if (_handleVisitor != null)
            {
                _handleVisitor.OnDeactivate();
            }

            _handleVisitor = visitor;
            _handleVisitor.OnActivate();
        }

        void IDeviceInputAdapter.OnPointerDown(Vector3 screenPosition)
        {
            Vector3 position = GetWorldPointerPosition(screenPosition);
            // Listeners see the world position before the adapter processes the event.
            if (OnPointerDownEvent != null)
                OnPointerDownEvent(position);
            _deviceInputAdapter.OnPointerDown(position);
        }

        void IDeviceInputAdapter.OnPointerUp(Vector3 screenPosition)
        {
            Vector3 position = GetWorldPointerPosition(screenPosition);
            if (OnPointerUpEvent != null)
                OnPointerUpEvent(position);
            _deviceInputAdapter.OnPointerUp(position);
        }

        void IDeviceInputAdapter.OnPointerMove(Vector3 screenPosition)
        {
            Vector3 position = GetWorldPointerPosition(screenPosition);
            if (OnPointerMoveEvent != null)
                OnPointerMoveEvent(position);
            _deviceInputAdapter.OnPointerMove(position);
        }

        /// <summary>
        /// Each IGameInput callback hands the current visitor to the targeted handler, so whatever
        /// SetVisitor installed last determines the outcome.
        /// </summary>
        void IGameInput.OnPointerDown(IInputHandler handler)
        {
            handler.OnPointerDown(_handleVisitor);
        }

        void IGameInput.OnPointerMove(IInputHandler handler, Vector3 position)
        {
            handler.OnPointerMove(_handleVisitor, position);
        }

        void IGameInput.OnPointerSwap(IInputHandler handler, Side swapSide)
        {
            handler.OnPointerSwap(_handleVisitor, swapSide);
        }

        void IGameInput.OnPointerUp(IInputHandler handler)
        {
            handler.OnPointerUp(_handleVisitor);
        }

        void IGameInput.OnPointerClick(IInputHandler handler)
        {
            handler.OnPointerClick(_handleVisitor);
        }

        /// <summary>
        /// Returns the origin of the camera ray, which lies on the camera's near plane under the
        /// given screen point.
        /// </summary>
        Vector3 GetWorldPointerPosition(Vector3 screenPosition)
        {
            return controlCamera.ScreenPointToRay(screenPosition).origin;
        }
    }
}
