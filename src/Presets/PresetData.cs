using UnityEngine;

namespace Presets
{
    /// <summary>
    /// The data of a preset for the UI presets with the same id.
    /// </summary>
    public abstract class PresetData : ScriptableObject
    {
        public string id;
    }
}
