/// <summary>
/// A move animation that also switches TargetElement off once it is hidden, and on again when it
/// is shown.
/// </summary>
public class UITweenMoveAnimationWithDisable : UITweenMoveAnimation
{
    protected override void OnShow()
    {
        TargetElement.gameObject.SetActive(true);
    }

    protected override void OnHidden()
    {
        TargetElement.gameObject.SetActive(false);
    }
}
