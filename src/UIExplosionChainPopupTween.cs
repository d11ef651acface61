/*
 * Short-lived popup text for explosion chains. ShowElement sets localised "BoomX" text for the
 * chain length, picks a random gradient and places the object at pos. It then tweens scale and
 * colour in and out, and destroys the object when the sequence ends.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIExplosionChainPopupTween : UIElementBaseAnimation
{
    private bool _animate;
    public Vector3 pos;
    public int length;
    public float[] scales;
    public TMP_ColorGradient[] colors;

    public override void ShowElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        _animate = true;
        var text = GetComponentInChildren<TMP_Text>();
        text.text = Language.Get("BoomX" + length, "Match3");
        Color original = text.color;
        // z is set to zero so the popup lands on the z = 0 plane whatever the source position was.
        pos.z = 0;
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to
        // colors.Length - 1.
        var randomColor = Random.Range(0, colors.Length);

        text.colorGradientPreset = colors[randomColor];
        // The text starts fully transparent and then fades to its original colour.
        text.color = Color.clear;

        transform.position = pos;
        transform.localScale = Vector3.one * 0.5f;

        Sequence seq = DOTween.Sequence();
        // scales is indexed by length, so it needs at least length + 1 entries.
        seq.Append(transform.DOScale(scales[length], 0.1f));
        seq.Join(text.DOColor(original, 0.1f));
        seq.AppendInterval(0.5f);
        seq.Append(transform.DOScale(0.9f, 0.2f));
        seq.Join(text.DOColor(Color.clear, 0.2f));

        // The timeline is a 0.1 s grow with fade-in, a 0.5 s hold, then a 0.2 s shrink to 0.9 with
        // fade-out. Join adds no time, so Duration() is 0.8 s.
        Destroy(gameObject, seq.Duration());
    }

    public override void HideElement(UIAnimationMode mode = UIAnimationMode.Default)
    {
        Destroy(gameObject);
    }

    public override bool IsAnimationPlaying()
    {
        return _animate;
    }
}
