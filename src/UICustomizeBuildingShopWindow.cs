using System;

/// <summary>
/// Asks whether to keep the building skin bought in the shop, which the building already
/// previews; the answer goes to the callback.
/// </summary>
public class UICustomizeBuildingShopWindow : UIBaseWindow
{
    private Action<PopupCallbackType> _callback;

    public void OpenBuildingShopWindow(Action<PopupCallbackType> callback)
    {
        _callback = callback;
    }

    public void OnAcceptButtonClick()
    {
        Close(PopupCallbackType.Accepted);
    }

    public void OnCancelButtonClick()
    {
        Close(PopupCallbackType.Denied);
    }

    public override void TryCloseWindowByEscapeButton()
    {
        OnCancelButtonClick();
    }

    private void Close(PopupCallbackType type)
    {
        Action<PopupCallbackType> callback = _callback;
        _callback = null;
        CloseWindow();
        EventHelper.SafeCall(callback, type);
    }
}
