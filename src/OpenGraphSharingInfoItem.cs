using System;

/// <summary>
/// A Facebook share of the game's own page for an item; the page is found by the item's id.
/// </summary>
[Serializable]
public class OpenGraphSharingInfoItem
{
    public string id;
}
