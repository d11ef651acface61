using System;

/// <summary>
/// Places where an offer may appear. Offers name them in their "location" value, several
/// comma-separated names combining into one value.
/// </summary>
[Flags]
public enum SpecialOfferLocation
{
    None = 0,
    HomeScreen = 1,
    Bank = 2,
    NoLives = 4,
}
