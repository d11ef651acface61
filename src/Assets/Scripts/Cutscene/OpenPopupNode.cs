/*
 * Opens a window as a popup through OpenPopup rather than the plain window calls, passing its own
 * close callback and the queue flag.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    public class OpenPopupNode : OpenWindowNode
    {
        protected UIPopupWindow m_Popup;

        public OpenPopupNode() 
        {
        }

        public override void Start()
        {
            base.Start();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void OpenWindow()
        {
            try
            {
                SetWindow();

                if (m_Popup != null)
                {
                    m_Popup.OpenPopup(OnClosePopupWindow, InQueue);
                }
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                Finish();
            }

            // With DoNotWaitForFinish set, the node finishes right after opening. Otherwise
            // OnClosePopupWindow finishes it when the popup closes. An exception while fetching or
            // opening the window is logged and also finishes the node.
            if (DoNotWaitForFinish)
            {
                Finish();
            }
        }

        protected override void SetWindow()
        {
            base.SetWindow();

            m_Popup = (UIPopupWindow)m_Window;
        }

        protected virtual void OnClosePopupWindow(PopupCallbackParameters obj)
        {
            if(!DoNotWaitForFinish)
            {
                Finish();
            }
        }
    }
}
