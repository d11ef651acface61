/*
 * Action that looks up a window by id on Start. On each Update it finishes once that window's
 * current state equals m_State.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    public class WaitForWindowStateNode : ActionNode
    {
        [SerializeField] protected string m_WindowId;
        [SerializeField] protected UIBaseWindow.WindowState m_State;

        protected UIBaseWindow m_Window;

        public override void Start()
        {
            base.Start();

            m_Window = UIMainController.Instance.GetWindow(m_WindowId);
        }

        public override void Update()
        {
            base.Update();

            // If no window was found, the state check is skipped and the node finishes on its
            // first Update.
            if (m_Window && m_Window.CurrentState != m_State)
                return;

            Finish();
        }
    }
}
