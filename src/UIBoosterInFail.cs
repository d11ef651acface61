using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One booster of a fail window's offer: its icon and its count.
/// </summary>
public class UIBoosterInFail : MonoBehaviour
{
    public Image Image;
    public TMP_Text Label;
}
