/*
 * Animates a tournament score label flying to a target. FlyTo first makes a short, randomly tilted
 * upward punch. It then runs a flight with separately eased X and Y moves while the text's maximum
 * font size tweens toward endFontSize. It returns the length of the combined sequence so callers
 * can wait for it.
 */
using DG.Tweening;
using TMPro;
using Tournaments;
using Match3Engine;
using UnityEngine;

public class TournamentScoresFlyAnimation : FlyAnimation
{
    [SerializeField] 
    private TMP_Text count;

    [SerializeField]
    private float flySpeed;

    [SerializeField]
    private float punchDuration;

    [SerializeField]
    private AnimationCurve _flyXCurve;

    [SerializeField]
    private AnimationCurve _flyYCurve;

    [SerializeField]
    private float fontSizeDelay;

    [SerializeField]
    private float endFontSize;

    public void SetScores(int scores)
    {
        count.text = scores.ToString();
    }

    public void SetEndFontSize(float fontSize)
    {
        endFontSize = fontSize;
    }

    public override float FlyTo(Vector3 targetPosition, Vector3 scale, float timeScale = 1)
    {
        var punchDirection = Utils.Rotate2DVec(Vector3.up, Random.Range(-20, 20));

        var tweenPunch = transform.DOMove(transform.position + punchDirection, punchDuration);
        tweenPunch.SetEase(Ease.OutCirc);

        // Flight time grows with distance: 5 units at flySpeed 10 gives 0.5 s, and the random
        // 0.8–1 factor makes it 0.4–0.5 s.
        var duration = Vector3.Distance(transform.position, targetPosition) / flySpeed * Random.Range(0.8f, 1f);
        
        var tweenX = transform.DOMoveX(targetPosition.x, duration);
        tweenX.SetEase(_flyXCurve);

        var tweenY = transform.DOMoveY(targetPosition.y, duration);
        tweenY.SetEase(_flyYCurve);

        var fontSize = count.fontSize;
        // The font tween waits fontSizeDelay and runs for the rest of the flight, so it ends
        // together with the X and Y moves.
        var tweenFont = DOTween.To(() => fontSize, x => { fontSize = x; count.fontSizeMax = fontSize; }, endFontSize, duration - fontSizeDelay).SetDelay(fontSizeDelay);
        
        var sequence = DOTween.Sequence();
        sequence.Append(tweenPunch);
        // Join starts X, Y and font together after the punch, so the returned length is
        // punchDuration plus the flight duration.
        sequence.Append(tweenX);
        sequence.Join(tweenY);
        sequence.Join(tweenFont);

        return sequence.Duration();
    }
}
