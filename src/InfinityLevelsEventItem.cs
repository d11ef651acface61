using UnityEngine;

/// <summary>
/// Marathon of level blocks; each finished block gives a gift and starts the next stage.
/// </summary>
[CreateAssetMenu(menuName = "SpecialEvent/InfinityLevelsEventItem")]
public class InfinityLevelsEventItem : SpecialEventItem
{
    protected override EventData.SEvent CreateNewSaveData()
    {
        return new EventData.SInfinityEvent();
    }
}
