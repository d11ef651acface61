/// <summary>
/// A component that refreshes its texts when Language.OnLanguageSwitch runs.
/// </summary>
public interface ILocalize
{
    void OnLanguageSwitch();
}
