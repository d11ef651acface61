/*
 * Gets the tutorial focus point at the centre of the event child window inside the match-3 window,
 * converted to world space.
 */
using UnityEngine;

namespace Match3Engine.FUE
{
    [System.Serializable]
    public class FUESearchTaskTournamentScoresStepData : FUESearchItemStepData
    {
        public override Vector2 GetPosition()
        {
            UIMatch3Window match3Window = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3Window>("Match3Window");
            var eventWindow = match3Window.GetChildWindow<UIEventWindow>();
            var trumsTransform = (RectTransform)eventWindow.transform;
            // rect.center is in the RectTransform's local space, so TransformPoint turns it into a
            // world point.
            Vector3 point = trumsTransform.TransformPoint(trumsTransform.rect.center);

            return point;
        }
    }
}
