using System;
using System.Collections.Generic;

namespace Presets
{
    /// <summary>
    /// One look of a window: data for each of its UI presets.
    /// </summary>
    [Serializable]
    public class Preset
    {
        public List<PresetData> data = new List<PresetData>();
    }
}
