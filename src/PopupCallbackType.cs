public enum PopupCallbackType
{
    /// <summary>
    /// Closed without a choice.
    /// </summary>
    None,
    Accepted,
    Denied
}
