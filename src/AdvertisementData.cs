using System;

/// <summary>
/// Save section of the advertisements. AdvertisementManager keeps no state between sessions, so
/// the section holds nothing of its own.
/// </summary>
[Serializable]
public class AdvertisementData : BaseData
{
}
