/*
 * Holds references to one language-menu entry's button, icon, label and selection toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UILanguageButton : MonoBehaviour
{
    public Button button;
    public Image icon;
    public TMP_Text text;
    public Toggle toggle;
}
