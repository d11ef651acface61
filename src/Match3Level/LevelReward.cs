using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Match3Level
{
    /// <summary>
    /// One currency paid out when the level is won.
    /// </summary>
    [Serializable]
    public class LevelReward
    {
        [XmlAttribute("type")]
        public SoftCurrencyType type;

        [XmlAttribute("count")]
        [DefaultValue(0)]
        public int count;
    }
}
