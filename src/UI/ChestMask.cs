using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// A backdrop that darkens the screen around mainTarget while a chest hands out its reward. A
    /// click on it runs the click callback.
    /// </summary>
    public class ChestMask : MonoBehaviour
    {
        public Canvas canvas;
        public Button button;
        public GameObject text;

        /// <summary>
        /// The lit spot of the mask, kept on mainTarget.
        /// </summary>
        public RectTransform highlight;

        public Transform mainTarget;

        private Action m_ClickCallback;

        public bool OverrideSorting
        {
            get { return canvas.overrideSorting; }
            set { canvas.overrideSorting = value; }
        }

        public bool IsTextEnabled
        {
            get { return text.activeSelf; }
            set { text.SetActive(value); }
        }

        private void Awake()
        {
            button.onClick.AddListener(OnMaskClick);
        }

        public void SetClickCallback(Action callback)
        {
            m_ClickCallback = callback;
        }

        public void ResetClickCallback()
        {
            m_ClickCallback = null;
        }

        private void OnMaskClick()
        {
            EventHelper.SafeCall(m_ClickCallback);
        }

        private void LateUpdate()
        {
            if (mainTarget)
            {
                highlight.position = mainTarget.position;
            }
        }
    }
}
