using System.Collections.Generic;
using UnityEngine;

namespace Presets
{
    /// <summary>
    /// The presets a UIPresetManager chooses from.
    /// </summary>
    public class PresetSettings : ScriptableObject
    {
        public List<Preset> presets = new List<Preset>();
    }
}
