using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Match3Level
{
    /// <summary>
    /// A chip kind dropped into the level until total have been made, at most max at once, with
    /// spawn weight chance. Collectible items are also a goal of the level.
    /// </summary>
    [Serializable]
    public class CollectibleItem
    {
        [XmlAttribute("id")]
        public int id;

        [XmlAttribute("total")]
        [DefaultValue(0)]
        public int total;

        [XmlAttribute("chance")]
        [DefaultValue(0)]
        public int chance;

        [XmlAttribute("max_on_field")]
        [DefaultValue(0)]
        public int max;

        [XmlAttribute("collectible")]
        [DefaultValue(true)]
        public bool collectible = true;
    }
}
