using System;
using Match3Engine;

/// <summary>
/// One stage of the infinity levels event: the levels from minLevel up to maxLevel - 1 of the
/// block's key and type. The block is done once currentLevel reaches maxLevel.
/// </summary>
[Serializable]
public class LevelBlock
{
    public int stage;
    public int minLevel;
    public int maxLevel;
    public int currentLevel;
    public Match3Type blockType;
    public string blockKey;

    /// <summary>
    /// The block's last level, e.g. 14 for the levels 10 to 14 (maxLevel 15).
    /// </summary>
    public int GetLastLevel()
    {
        return maxLevel - 1;
    }
}
