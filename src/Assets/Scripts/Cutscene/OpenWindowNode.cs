using System;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    public class OpenWindowNode : ActionNode
    {
        public string NameId;
        public bool InQueue;

        protected UIBaseWindow m_Window;

        public OpenWindowNode()
        {
        }

        public override void Start()
        {
            base.Start();
            OpenWindow();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            OpenWindow();
        }

        protected virtual void OpenWindow()
        {
            try
            {
                SetWindow();

                if (m_Window != null)
                {
                    if (!InQueue)
                        m_Window.OpenWindow();
                    else
                        m_Window.OpenWindowInQueue();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish();
            }

            if (DoNotWaitForFinish)
            {
                Finish();
            }
        }

        protected virtual void SetWindow()
        {
            m_Window = MonoSingleton<UIMainController>.Instance.GetWindow<UIBaseWindow>(NameId);
        }
    }
}
