using System;

/// <summary>
/// A section of the player's save. Update copies the game's live state into the section before the
/// save is written; Apply hands the loaded section back to the game. A section whose data is the
/// live state itself needs neither.
/// </summary>
[Serializable]
public class BaseData
{
    public virtual void Update()
    {
    }

    public virtual void Apply()
    {
    }
}
