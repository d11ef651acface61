/*
 * Dropdown option row: a label showing the option text and the button that selects it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TestElement : MonoBehaviour
{
    public TMP_Text key;
    public Button button;
}
