using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The additional match-3 modes a player has progress in, each with its start level.
/// </summary>
public class Match3Settings : ScriptableObject
{
    public List<AdditionalMatch3Data> match3List = new List<AdditionalMatch3Data>();
}
