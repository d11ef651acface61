/*
 * Dropdown panel with a title, a root for option rows and a row template; opening and closing only
 * toggle its GameObject.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class TestDropDown : MonoBehaviour
{
    public TMP_Text title;
	public Transform root;
	public TestElement template;

    public void Open() {
        gameObject.SetActive(true);
    }

    public void Close() {
        gameObject.SetActive(false);
    }
}
