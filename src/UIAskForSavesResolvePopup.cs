using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks to confirm the choice between the local and the server saves, showing the chosen save's
/// coins and level. OnWindowClosed and the select button's listeners last for one opening.
/// </summary>
public class UIAskForSavesResolvePopup : UIPopupWindow
{
    public Button selectButton;
    public GameObject localSavePanel;
    public GameObject serverSavePanel;
    public TMP_Text coinsTextElement;
    public TMP_Text levelTextElement;

    public event Action OnWindowClosed;

    protected override void CreateWindow()
    {
        base.CreateWindow();
        OnCurrentWindowState += OnStateChanged;
    }

    public void ActivateSavePanelLocal(bool active, string coins, string level)
    {
        localSavePanel.SetActive(active);
        serverSavePanel.SetActive(!active);
        SetTexts(coins, level);
    }

    public void ActivateSavePanelServer(bool active, string coins, string level)
    {
        serverSavePanel.SetActive(active);
        localSavePanel.SetActive(!active);
        SetTexts(coins, level);
    }

    private void SetTexts(string coins, string level)
    {
        coinsTextElement.text = coins;
        levelTextElement.text = level;
    }

    private void OnStateChanged(WindowState state)
    {
        if (state != WindowState.Closed)
        {
            return;
        }
        selectButton.onClick.RemoveAllListeners();
        Action closed = OnWindowClosed;
        OnWindowClosed = null;
        EventHelper.SafeCall(closed);
    }
}
