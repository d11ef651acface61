/*
 * Tutorial step that blocks escape on the level task window while it shows. On the booster click
 * it closes itself, re-enables escape and forwards boosterType to the task window.
 */
using UnityEngine;

public class UIFUEObjectUnlockBooster : UIFUEObject
{
    public BoosterType boosterType;

    private UIMatch3TaskWindow _match3TaskWindow;
    
    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        _match3TaskWindow = UIMainController.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
        _match3TaskWindow.PreventWindowEscape(true);
            
        base.OnOpen(fueWindow);
    }

    public void OnBoosterButtonClick()
    {
        _fueWindow.CloseWindow();

        _match3TaskWindow.PreventWindowEscape(false);
        _match3TaskWindow.OnBoosterButtonClick(boosterType);
    }
}
