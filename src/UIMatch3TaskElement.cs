/*
 * Holds image, title and counter references for one match-3 task entry.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMatch3TaskElement : MonoBehaviour
{
    public Image TaskImage;
    public TMP_Text TaskTitle;
    public TMP_Text TaskCounter;

    public void SetTask(string imageName, string title)
    {

    }
}
