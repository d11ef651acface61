using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The native share kinds, and the tutorial that introduces sharing (none when fueName is empty).
/// </summary>
public class SharingSettings : ScriptableObject
{
    public string fueName;
    public List<SharingItem> items = new List<SharingItem>();

    /// <summary>
    /// The item with this id, or null.
    /// </summary>
    public SharingItem GetItem(string id)
    {
        return items.Find(x => x.id == id);
    }
}
