/// <summary>
/// Names of the windows that UIMainController.GetWindow loads.
/// </summary>
public static class WindowsID
{
    public const string GameUI = "GameUI";
    public const string GameFUE = "GameFUE";
    public const string BankPopup = "BankPopup";
    public const string RewardTooltip = "RewardTooltip";
}
