/*
 * Moves TargetElement's anchored position with a DOTween tween, and only one move is live at a
 * time. Showing calls OnShow before the move starts. Hiding runs OnHidden only once the move has
 * reached its end.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shows and hides TargetElement by moving it between shownPosition and hiddenPosition (anchored
/// positions). Immediate and Force jump there without the tween.
/// </summary>
public class UITweenMoveAnimation : UIElementBaseAnimation
{
    public Vector2 shownPosition;
    public Vector2 hiddenPosition;
    public float duration = 0.3f;

    private Tween m_Tween;

    public bool isElementShown { get; private set; }

    public override void ShowElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        isElementShown = true;
        OnShow();
        Move(shownPosition, mode, null);
    }

    public override void HideElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        isElementShown = false;
        Move(hiddenPosition, mode, OnHidden);
    }

    public override bool IsAnimationPlaying()
    {
        // After a jump m_Tween stays null, so this is false.
        return m_Tween != null && m_Tween.IsPlaying();
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnHidden()
    {
    }

    private void Move(Vector2 position, UIAnimationMode mode, TweenCallback onComplete)
    {
        if (m_Tween != null)
        {
            // Killing an unfinished hide does not complete it, so its OnHidden does not run.
            m_Tween.Kill();
            m_Tween = null;
        }

        // A duration of zero or less also jumps, and onComplete then runs synchronously, before
        // this method returns.
        if (mode == UIAnimationMode.Immediate || mode == UIAnimationMode.Force || duration <= 0f)
        {
            TargetElement.anchoredPosition = position;
            if (onComplete != null)
            {
                onComplete();
            }
            return;
        }

        m_Tween = DOTween.To(() => TargetElement.anchoredPosition, x => TargetElement.anchoredPosition = x, position, duration);
        if (onComplete != null)
        {
            m_Tween.OnComplete(onComplete);
        }
    }
}
