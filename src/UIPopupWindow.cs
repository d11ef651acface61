using System;

/// <summary>
/// A window opened with a callback that reports how it was closed. While a popup is open, windows
/// opened in the queue wait.
/// </summary>
public class UIPopupWindow : UIBaseWindow
{
    /// <summary>
    /// The callback of the latest OpenPopup. CloseWindow(PopupCallbackParameters) reports to it
    /// once; subclasses that report on their own invoke it in their CloseWindow.
    /// </summary>
    protected Action<PopupCallbackParameters> _callback;

    internal override bool HoldsQueue
    {
        get { return true; }
    }

    /// <summary>
    /// The callback is reported at most once, whichever close reports it first.
    /// </summary>
    public virtual void OpenPopup(Action<PopupCallbackParameters> callback = null, bool queue = false)
    {
        bool reported = false;
        _callback = callback == null ? null : (Action<PopupCallbackParameters>)(p =>
        {
            if (!reported)
            {
                reported = true;
                callback(p);
            }
        });
        if (queue)
        {
            OpenWindowInQueue();
        }
        else
        {
            OpenWindow();
        }
    }

    /// <summary>
    /// Closes without a choice: a callback not yet reported gets PopupCallbackType.None.
    /// </summary>
    public override void CloseWindow()
    {
        Action<PopupCallbackParameters> callback = _callback;
        base.CloseWindow();
        EventHelper.SafeCall(callback, default(PopupCallbackParameters));
    }

    /// <summary>
    /// The button of a popup that only confirms what it shows: closes it as accepted.
    /// </summary>
    public void OnAcceptButtonAction()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }

    /// <summary>
    /// Closes the popup, then reports the parameters to the callback. The callback is taken first,
    /// so a CloseWindow override that reports on its own does not report a second time.
    /// </summary>
    public virtual void CloseWindow(PopupCallbackParameters parameters)
    {
        Action<PopupCallbackParameters> callback = _callback;
        _callback = null;
        CloseWindow();
        EventHelper.SafeCall(callback, parameters);
    }
}
