/*
 * Gets the world-space centre of the event child window inside the level-complete window, for use
 * as the tutorial focus point on the win screen.
 */
using UnityEngine;

namespace Match3Engine.FUE
{
    [System.Serializable]
    public class FUESearchWinTournamentScoresStepData : FUESearchItemStepData
    {
        public override Vector2 GetPosition()
        {
            UILevelCompleteWindow matchCompWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UILevelCompleteWindow>("LevelComplete");
            var eventWindow = matchCompWindow.GetChildWindow<UIEventWindow>();
            var trumsTransform = (RectTransform)eventWindow.transform;
            // The local rect centre goes through TransformPoint to give a world point, which
            // narrows to a Vector2 on return.
            Vector3 point = trumsTransform.TransformPoint(trumsTransform.rect.center);
            return point;
        }
    }
}
