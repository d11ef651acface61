using UnityEngine;

/// <summary>
/// Arrows that point new players at the match-3 buttons, while their levels are at most the
/// maxLevel of the game settings. The window is open while any arrow shows.
/// </summary>
public class UIArrowTooltipPopup : UIBaseWindow
{
    public GameObject defaultArrow;
    public GameObject additionalArrow;

    /// <summary>
    /// Key of the additional levels that the additional button starts.
    /// </summary>
    public string additionalKey = "Materials";

    public void CheckState()
    {
        GameSettings settings = ResourceManager.GetGameSettings();
        GameController game = GameController.Instance;

        bool showDefault = settings.match3DefaultArrow.enable
            && game.GetMatch3Level() <= settings.match3DefaultArrow.maxLevel;
        bool showAdditional = settings.match3AdditionalArrow.enable
            && game.Journal.UnlockAnyAnimalArea()
            && game.GetMatch3Level(additionalKey, Match3Engine.Match3Type.Additional) <= settings.match3AdditionalArrow.maxLevel;

        defaultArrow.SetActive(showDefault);
        additionalArrow.SetActive(showAdditional);

        if (showDefault || showAdditional)
        {
            OpenWindow();
        }
        else
        {
            CloseWindow();
        }
    }

    public override void TryCloseWindowByEscapeButton()
    {
        // The arrows lie over the game window, which takes the key.
        MonoSingleton<UIMainController>.Instance.GetWindow(WindowsID.GameUI).TryCloseWindowByEscapeButton();
    }
}
