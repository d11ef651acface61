/// <summary>
/// Product action ids for currency the client grants itself.
/// </summary>
public static class CurrencyClientGetSource
{
    public const int DailyBonus = AnalyticsConstants.GS_PRODUCT_ACTION_RECEIVED_AS_REWARD;
}
