using System;
using Assets.Scripts.Core;
using Match3Engine;

/// <summary>
/// The event's own match-3 levels, of match3Data's key and type. match3Data.level follows the
/// player's level of that key.
/// </summary>
[Serializable]
public class LevelEventPart : EventPart
{
    public AdditionalMatch3Data match3Data = new AdditionalMatch3Data();

    public override void OnInit()
    {
        // Creates the player's level of this key on first use.
        match3Data.level = MonoSingleton<GameController>.Instance.GetMatch3Data(match3Data.key, match3Data.type).level;
    }

    /// <summary>
    /// Back in the zoo after a level of this key, the result is applied.
    /// </summary>
    public override void UpdateEvent()
    {
        base.UpdateEvent();
        if (LevelLoadController.Match3Type == match3Data.type && LevelLoadController.LevelKey == match3Data.key)
        {
            UpdateFromLevel(LevelLoadController.Completed);
        }
    }

    /// <summary>
    /// Takes the player's level of this key after a level ended and saves it.
    /// </summary>
    protected virtual void UpdateFromLevel(bool win)
    {
        match3Data.level = MonoSingleton<GameController>.Instance.GetMatch3Data(match3Data.key, match3Data.type).level;
        MonoSingleton<StorageController>.Instance.SaveAll();
    }
}
