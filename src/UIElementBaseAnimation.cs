/*
 * Base for components that show and hide a RectTransform with an animation and report whether one
 * is still playing.
 */
using UnityEngine;

public abstract class UIElementBaseAnimation : MonoBehaviour
{
    public RectTransform TargetElement;
    public abstract void ShowElement(UIAnimationMode mode = UIAnimationMode.Default);
    public abstract void HideElement(UIAnimationMode mode = UIAnimationMode.Default);
    public abstract bool IsAnimationPlaying();
}
