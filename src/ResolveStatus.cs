/// <summary>
/// State of SavesConflictResolver: which kind of conflict it is working on, if any.
/// </summary>
public enum ResolveStatus
{
    NotResolving,
    ResolvingSaves,
    ResolvingSavesOnMismatch,
    Resolved
}
