using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Match3Level
{
    /// <summary>
    /// A chip kind the generators may drop, with its spawn weight.
    /// </summary>
    [Serializable]
    public class Fruit
    {
        [XmlAttribute("num")]
        public int num;

        [XmlAttribute("probability")]
        [DefaultValue(0)]
        public int probability;
    }
}
