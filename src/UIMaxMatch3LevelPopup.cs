using System;
using UnityEngine;

/// <summary>
/// Tells the player that progress is blocked for now, for example because the last level of the
/// game is reached. The block of the given kind shows.
/// </summary>
public class UIMaxMatch3LevelPopup : UIPopupWindow
{
    public enum BlockProgressType
    {
        Level
    }

    public GameObject levelBlock;

    public void OpenPopup(BlockProgressType type, Action<PopupCallbackParameters> callback)
    {
        levelBlock.SetActive(type == BlockProgressType.Level);
        OpenPopup(callback, false);
    }

    public void OnCloseButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }
}
