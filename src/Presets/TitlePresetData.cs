using System.Collections.Generic;

namespace Presets
{
    /// <summary>
    /// Decor items of a title: a sprite and a place each.
    /// </summary>
    public class TitlePresetData : PresetData
    {
        public List<SpriteObjectData> DecorItems = new List<SpriteObjectData>();
    }
}
