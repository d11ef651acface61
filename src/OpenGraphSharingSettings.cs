using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items that can be shared on Facebook as pages of the game.
/// </summary>
public class OpenGraphSharingSettings : ScriptableObject
{
    public List<OpenGraphSharingInfoItem> items = new List<OpenGraphSharingInfoItem>();

    /// <summary>
    /// The item with this id, or null.
    /// </summary>
    public OpenGraphSharingInfoItem GetItem(string id)
    {
        return items.Find(x => x.id == id);
    }
}
