using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dark overlay of a tutorial with a clear window over the element being taught.
/// </summary>
public class UIFUEMaskController : MonoBehaviour
{
    public Image overlay;

    /// <summary>
    /// The clear window cut into the overlay.
    /// </summary>
    public RectTransform window;

    public void ShowMask(Vector3 position, Vector2 size, float opacity)
    {
        gameObject.SetActive(true);
        if (window != null)
        {
            window.position = position;
            window.sizeDelta = size;
        }
        if (overlay != null)
        {
            Color color = overlay.color;
            color.a = opacity;
            overlay.color = color;
        }
    }

    public void HideMask()
    {
        gameObject.SetActive(false);
    }
}
