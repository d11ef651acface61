/// <summary>
/// Which save wins a conflict.
/// </summary>
public enum ResolveResult
{
    KeepLocalSaves,
    GetServerSaves
}
