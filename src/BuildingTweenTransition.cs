/*
 * Restarts the DOTween tweens on this GameObject that carry startId, or the id "start" when
 * startId is empty.
 */
using DG.Tweening;
using UnityEngine;

public class BuildingTweenTransition : BuildingTransitionAnimation
{
    public string startId;

    public override void PlayAnimation()
    {
        DOTween.Restart((object) this.gameObject, string.IsNullOrEmpty(this.startId) ? (object) "start" : (object) this.startId);
    }
}
