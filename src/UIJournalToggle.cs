/*
 * Holds references to a journal toggle and its page object.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Quests;

public class UIJournalToggle : MonoBehaviour
{
    public Toggle toggle;
    public GameObject page;

    private bool isOn;

    public void OnClick(bool open)
    {
    }
}
