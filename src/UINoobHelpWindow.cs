using System;
using UnityEngine;

/// <summary>
/// Offers a booster to a player on a losing streak, on the booster window it sits on. The result,
/// whether the booster was bought, goes to boosterBoughtCallback when the window closes.
/// </summary>
public class UINoobHelpWindow : MonoBehaviour
{
    /// <summary>
    /// The offer comes on every multiple of this losing streak; -1 turns it off.
    /// </summary>
    public int loosingCount = 3;

    public BoosterType boosterType = BoosterType.Hammer;

    public int boosterCount = 3;

    public Action<bool> boosterBoughtCallback;

    private UIBuyBoosterWindow _window;
    private bool _bought;

    public void Init()
    {
        _window = GetComponent<UIBuyBoosterWindow>();
        _bought = false;
        _window.SetData(boosterType, MonoSingleton<GameController>.Instance.BoostersSettings.GetBoosterPrice(boosterType));
        _window.OnCurrentWindowState -= OnWindowState;
        _window.OnCurrentWindowState += OnWindowState;
    }

    public void OnBuyButtonClick()
    {
        _bought = MonoSingleton<GameController>.Instance.TryBuy3Boosters(boosterType, true, boosterCount);
        _window.ButtonBuyAction();
    }

    private void OnWindowState(UIBaseWindow.WindowState state)
    {
        if (state != UIBaseWindow.WindowState.Closed)
            return;
        _window.OnCurrentWindowState -= OnWindowState;
        EventHelper.SafeCall(boosterBoughtCallback, _bought);
    }
}
