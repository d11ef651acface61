/// <summary>
/// What a popup reports to its callback when it closes. default(PopupCallbackParameters) reports
/// PopupCallbackType.None.
/// </summary>
public struct PopupCallbackParameters
{
    public PopupCallbackType CallbackType;

    /// <summary>
    /// Extra result of the popup, such as the text a player entered.
    /// </summary>
    public object CustomData;
}
