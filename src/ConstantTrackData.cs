/// <summary>
/// Product action ids for tracking that are not in AnalyticsConstants.
/// </summary>
public static class ConstantTrackData
{
    /// <summary>
    /// The player took a gift from the lives inbox.
    /// </summary>
    public const int AgreeToGetGift = AnalyticsConstants.GS_PRODUCT_ACTION_RECEIVE;
}
