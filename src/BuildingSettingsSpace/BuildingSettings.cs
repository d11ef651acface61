using System.Collections.Generic;
using UnityEngine;

namespace BuildingSettingsSpace
{
    /// <summary>
    /// The zoo's buildings and the skin steps each one goes through.
    /// </summary>
    public class BuildingSettings : ScriptableObject
    {
        public List<BuildingData> building = new List<BuildingData>();
    }
}
