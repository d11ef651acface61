using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Match3Level
{
    /// <summary>
    /// Acorn spawning: the weight, the most acorns on the field at once, and whether new ones come
    /// iced.
    /// </summary>
    [Serializable]
    public class Nuts
    {
        [XmlAttribute("chance")]
        [DefaultValue(0)]
        public int chance;

        [XmlAttribute("max_on_field")]
        [DefaultValue(0)]
        public int max;

        [XmlAttribute("ice")]
        [DefaultValue(false)]
        public bool ice;
    }
}
