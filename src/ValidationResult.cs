/// <summary>
/// Outcome of a purchase check on the game server. Validated is the server's name for a plain
/// Success and has the same value.
/// </summary>
public enum ValidationResult
{
    Success,
    SuccessTest,
    Failed,
    Error,
    Validated = Success
}
