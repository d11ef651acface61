/*
 * Runs the popup of a tutorial step. Show sets its text, rebuilds its icons from a hidden template
 * and slides it from the hidden point to the shown point. Hide slides it back from wherever it
 * stands to the hidden point stored by the last Show, then deactivates it. Both calls stop any
 * running slide first, so a later call takes over mid-motion.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Match3Engine.FUE
{
    /// <summary>
    /// The speech popup of a tutorial step: its text and icons. It slides in from its hidden
    /// place to where it is shown, and back out when the step ends.
    /// </summary>
    public class FUEPopup : MonoBehaviour
    {
        const float SlideDuration = 0.25f;

        [SerializeField]
        private TMP_Text _text;
        [SerializeField]
        private Image _iconTemplate;

        private readonly List<Image> _icons = new List<Image>();
        private Vector2 _hidden;

        private RectTransform Rect
        {
            get { return (RectTransform)transform; }
        }

        public void Show(Vector2 shown, Vector2 hidden, string text, List<Sprite> icons)
        {
            _hidden = hidden;
            _text.text = text;

            // Icons from the previous Show are destroyed before the new set is made, so icons
            // never pile up across steps.
            foreach (Image icon in _icons)
            {
                Destroy(icon.gameObject);
            }
            _icons.Clear();
            // The template stays inactive and only serves as the source of the copies; each copy
            // is placed under the template's own parent.
            _iconTemplate.gameObject.SetActive(false);
            if (icons != null)
            {
                foreach (Sprite sprite in icons)
                {
                    Image icon = Instantiate(_iconTemplate, _iconTemplate.transform.parent);
                    icon.sprite = sprite;
                    icon.gameObject.SetActive(true);
                    _icons.Add(icon);
                }
            }

            gameObject.SetActive(true);
            // Stops a Hide slide that is still running, which would otherwise deactivate the popup
            // after this Show.
            StopAllCoroutines();
            StartCoroutine(Slide(hidden, shown, false));
        }

        public void Hide()
        {
            // A coroutine cannot start on an inactive object, so a popup that was never shown or
            // is already hidden is left as it is.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            StopAllCoroutines();
            StartCoroutine(Slide(Rect.anchoredPosition, _hidden, true));
        }

        private IEnumerator Slide(Vector2 from, Vector2 to, bool hideAtEnd)
        {
            float time = 0f;
            while (time < SlideDuration)
            {
                // Unscaled time keeps the slide moving at the same speed when the game's time
                // scale is zero or slowed.
                time += Time.unscaledDeltaTime;
                // Clamp01 holds the lerp at the target once time passes the duration; for example,
                // 0.3 s of a 0.25 s slide gives t = 1.
                Rect.anchoredPosition = Vector2.Lerp(from, to, Mathf.Clamp01(time / SlideDuration));
                yield return null;
            }
            Rect.anchoredPosition = to;
            if (hideAtEnd)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
