/// <summary>
/// Backoffice product ids of the items moved by inbox operations.
/// </summary>
public static class TableOperationTypes
{
    /// <summary>
    /// The hearts (lives) taken from or sent to the selected friends.
    /// </summary>
    public const int SelectedHearts = AnalyticsConstants.GS_PRODUCT_LIVES_ID;
}
