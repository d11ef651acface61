/*
 * The tutorial's finish button triggers the game window's share action, then closes the tutorial
 * window.
 */
using UnityEngine;


public class UIFUEObjectSharing : UIFUEObject
{
    public void OnFinishButtonClick()
    {
        var gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
        gameWindow.OnShareButtonClick();

        _fueWindow.CloseWindow();
    }
}
