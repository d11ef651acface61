using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A notification that slides in from the left or the right edge, stays for its duration and goes
/// back to its pool when it hides.
/// </summary>
public class UIQuestNotificationElement : MonoBehaviour
{
    /// <summary>
    /// The pool this template and its copies belong to, such as "Quest" or "Training".
    /// </summary>
    public string type;

    public Image icon;
    public TMP_Text textElement;

    /// <summary>
    /// Distance, in canvas units, the notification slides in from off screen.
    /// </summary>
    public float slideDistance = 600f;

    public float slideDuration = 0.3f;

    /// <summary>
    /// Serialized, so copies made from the template keep it.
    /// </summary>
    [HideInInspector]
    public UIQuestNotification m_parent;

    private bool _shown;

    public void ShowNotification(Sprite sprite, string text, float duration, bool right, Vector2 offset)
    {
        gameObject.SetActive(true);
        _shown = true;

        if (icon != null)
        {
            icon.sprite = sprite;
            icon.gameObject.SetActive(sprite != null);
        }
        textElement.text = text;

        StopAllCoroutines();
        StartCoroutine(Play(duration, right, offset));
    }

    private IEnumerator Play(float duration, bool right, Vector2 offset)
    {
        RectTransform rect = (RectTransform)transform;
        Vector2 shown = offset;
        Vector2 hidden = shown + new Vector2(right ? slideDistance : -slideDistance, 0f);

        rect.anchoredPosition = hidden;
        yield return Slide(rect, hidden, shown);
        yield return new WaitForSeconds(duration);
        yield return Slide(rect, shown, hidden);

        gameObject.SetActive(false);
    }

    private IEnumerator Slide(RectTransform rect, Vector2 from, Vector2 to)
    {
        float time = 0f;
        while (time < slideDuration)
        {
            rect.anchoredPosition = Vector2.Lerp(from, to, time / slideDuration);
            yield return null;
            time += Time.deltaTime;
        }
        rect.anchoredPosition = to;
    }

    private void OnDisable()
    {
        if (!_shown)
            return;
        _shown = false;
        if (m_parent != null)
            m_parent.OnElementDisable(this);
    }
}
