using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// The camera looking at the match-3 field. It frames the field, brings it into view and takes
    /// it out again. While the field is out of view the board takes no input: the field starts
    /// hidden, holding the input lock the control assistant starts with.
    /// </summary>
    public class FieldCamera : MonoSingleton<FieldCamera>
    {
        const float Margin = 0.6f;
        const float MoveDuration = 0.3f;

        Camera _camera;
        Vector3 _shownPosition;
        Vector3 _hiddenPosition;
        bool _inputHeld = true;
        Tween _tween;

        public bool IsFieldShown { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            _camera = GetComponent<Camera>();
            if (!_camera)
            {
                _camera = gameObject.AddComponent<Camera>();
            }
        }

        public static Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return Instance._camera.ScreenToWorldPoint(position);
        }

        public static Vector3 WorldToScreenPoint(Vector3 position)
        {
            return Instance._camera.WorldToScreenPoint(position);
        }

        /// <summary>
        /// Frames the field just built, and puts the view beside it until ShowField.
        /// </summary>
        public void InitField()
        {
            Vector3 center = FieldAssistant.main ? FieldAssistant.main.transform.position : Vector3.zero;
            float width = 1f;
            float height = 1f;
            if (FieldAssistant.main && FieldAssistant.main.field != null)
            {
                width = FieldAssistant.main.field.width * FieldAssistant.SlotOffset;
                height = FieldAssistant.main.field.height * FieldAssistant.SlotOffset;
            }

            float aspect = (float)Screen.width / Screen.height;
            _camera.orthographicSize = Mathf.Max(height * 0.5f + Margin, (width * 0.5f + Margin) / aspect);

            _shownPosition = new Vector3(center.x, center.y, transform.position.z);
            _hiddenPosition = _shownPosition + Vector3.up * (_camera.orthographicSize * 2f + height);

            KillTween();
            transform.position = IsFieldShown ? _shownPosition : _hiddenPosition;
        }

        /// <summary>
        /// Brings the field into view; the board takes input again once it is there.
        /// </summary>
        public void ShowField()
        {
            if (IsFieldShown)
            {
                return;
            }

            KillTween();
            _tween = transform.DOMove(_shownPosition, MoveDuration).OnComplete(() =>
            {
                _tween = null;
                IsFieldShown = true;
                ReleaseInput();
            });
        }

        /// <summary>
        /// Takes the field out of view at once.
        /// </summary>
        public void HideField()
        {
            KillTween();
            HoldInput();
            IsFieldShown = false;
            transform.position = _hiddenPosition;
        }

        /// <summary>
        /// Takes the field out of view and ends when it is gone.
        /// </summary>
        public IEnumerator HideFieldRoutine()
        {
            KillTween();
            HoldInput();
            IsFieldShown = false;
            _tween = transform.DOMove(_hiddenPosition, MoveDuration);
            yield return new WaitForSeconds(MoveDuration);
            _tween = null;
        }

        void HoldInput()
        {
            if (!_inputHeld && ControlAssistant.main)
            {
                _inputHeld = true;
                ControlAssistant.LockInput();
            }
        }

        void ReleaseInput()
        {
            if (_inputHeld && ControlAssistant.main)
            {
                _inputHeld = false;
                ControlAssistant.UnlockInput();
            }
        }

        void KillTween()
        {
            if (_tween != null)
            {
                _tween.Kill();
                _tween = null;
            }
        }
    }
}
