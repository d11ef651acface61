/// <summary>
/// Languages by code. The lowercase name is the locale sent to the server, and an underscore
/// shows as a space in the language menu.
/// </summary>
public enum LanguageCode
{
    EN,
    RU
}
