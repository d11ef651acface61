/*
 * Popup window that adds nothing to UIPopupWindow's behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILivesFullPopup : UIPopupWindow
{
}
