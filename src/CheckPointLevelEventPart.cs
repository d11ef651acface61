/*
 * Rolls the player's event level back to the nearest reached checkpoint. This happens after a lost
 * level, and on load when returning from a match-3 session of this event. The rollback edits the
 * level on the match-3 data that cached user progress returns for this part's key and type.
 */
using System;

[Serializable]
public class CheckPointLevelEventPart : LevelEventPart
{
    public int[] checkPoints;

    protected override void UpdateFromLevel(bool win)
    {
        if (!win)
        {
            TryReturnToCheckPoint();
        }
        
        base.UpdateFromLevel(win);
    }

    public bool TryReturnToCheckPoint()
    {
        var progressInfo = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData;
        AdditionalMatch3Data info = progressInfo.GetMatch3Data(match3Data.key, match3Data.type);

        // The scan runs from the end of the array. With checkpoints {1, 10, 20} and level 15, the
        // level becomes 10. Below every checkpoint nothing changes and false is returned.
        for (int i = checkPoints.Length - 1; i >= 0; i--)
        {
            int point = checkPoints[i];
            if (info.level >= point)
            {
                info.level = point;
                return true;
            }
        }

        return false;
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);

        // Applies only after coming back from match-3, and only when the progress key mk matches
        // this event's key.
        if (MonoSingleton<GameController>.Instance.wasLoadedFromMatch3 && match3Data.key.Equals(GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData.mk))
        {
            TryReturnToCheckPoint();
        }
    }
}
