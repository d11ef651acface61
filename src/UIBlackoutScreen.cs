/*
 * Animates two UI blinds from the top and bottom edges toward the middle to black out the screen.
 * Localized dialogue text is shown once the blinds close. Hide slides the blinds back out and then
 * deactivates the object. Every tween is targeted at this component, and each Show or Hide first
 * kills any running tween, so a new call interrupts the previous animation.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class UIBlackoutScreen : MonoBehaviour
{
    public TMP_Text textElement;
    public RectTransform bottomBlind;
    public RectTransform topBlind;
    public float animDuration = 1.0f;
    /// <summary>
    /// Holds the bottom blind's tween, whose completion runs the step that follows the animation.
    /// </summary>
    private Tweener _topTweener;

    public void Show(string textKey)
    {
        DOTween.Kill(this);
        gameObject.SetActive(true);
        if (!String.IsNullOrEmpty(textKey))
        {
            // The text stays hidden while the blinds move and is shown only when the closing tween
            // completes.
            textElement.gameObject.SetActive(false);
            textElement.text = Language.Get(textKey, "Dialogues");
        }
        else
        {
            textElement.text = string.Empty;
        }

        // The top blind's lower anchor goes from 1 to 0.45 and the bottom blind's upper anchor
        // from 0 to 0.55, so the blinds overlap by 0.10 in the middle.
        topBlind.anchorMin = new Vector2(0.0f, 1.0f);
        DOTween.To(() => topBlind.anchorMin, //get
            v2 => topBlind.anchorMin = v2, //set
            new Vector2(0.0f, 0.45f), //to
            animDuration).SetTarget(this);

        bottomBlind.anchorMax = new Vector2(1.0f, 0.0f);
        _topTweener = DOTween.To(() => bottomBlind.anchorMax, //get
            v2 => bottomBlind.anchorMax = v2, //set
            new Vector2(1.0f, 0.55f), //to
            animDuration).SetTarget(this);
        _topTweener.OnComplete(ShowTextElement);
    }

    public void Hide()
    {
        DOTween.Kill(this);
        textElement.gameObject.SetActive(false);

        DOTween.To(() => topBlind.anchorMin, //get
            v2 => topBlind.anchorMin = v2, //set
            new Vector2(0.0f, 1.0f), //to
            animDuration).SetTarget(this);

        _topTweener = DOTween.To(() => bottomBlind.anchorMax, //get
            v2 => bottomBlind.anchorMax = v2, //set
            new Vector2(1.0f, 0.0f), //to
            animDuration).SetTarget(this);
        // The object is deactivated only after the opening tween completes, so the blinds stay
        // visible while they slide out.
        _topTweener.OnComplete(SetGameObjectNotActive);
    }

    private void ShowTextElement()
    {
        if (!String.IsNullOrEmpty(textElement.text))
        {
            textElement.gameObject.SetActive(true);
        }
    }

    private void SetGameObjectNotActive()
    {
        gameObject.SetActive(false);
    }
}
