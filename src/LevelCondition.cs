using System;

/// <summary>
/// A match-3 level by type, level key and number, as analytics and tutorials name it.
/// </summary>
[Serializable]
public class LevelCondition
{
    public Match3Engine.Match3Type match3Type;
    public string match3TypeKey;
    public int match3Level;

    /// <summary>
    /// A null key counts as the empty key.
    /// </summary>
    public bool IsEqual(Match3Engine.Match3Type type, string key, int level)
    {
        return match3Type == type
               && (match3TypeKey ?? string.Empty) == (key ?? string.Empty)
               && match3Level == level;
    }
}
