using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Match3Level
{
    /// <summary>
    /// A hidden picture under the grass: its lower-left cell and its size in cells.
    /// </summary>
    [Serializable]
    public class PhotoFragment
    {
        [XmlAttribute("x")]
        [DefaultValue(0)]
        public int x;

        [XmlAttribute("y")]
        [DefaultValue(0)]
        public int y;

        [XmlAttribute("width")]
        [DefaultValue(1)]
        public int width = 1;

        [XmlAttribute("height")]
        [DefaultValue(1)]
        public int height = 1;
    }
}
