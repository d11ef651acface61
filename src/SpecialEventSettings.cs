using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every timed event the game knows, found by id when the server or the save names it.
/// </summary>
public class SpecialEventSettings : ScriptableObject
{
    public List<EventItem> events = new List<EventItem>();

    /// <summary>
    /// False when no event has the id; the first match wins.
    /// </summary>
    public bool TryGetItem(string id, out EventItem item)
    {
        item = events.Find(x => x != null && x.id == id);
        return item != null;
    }
}
