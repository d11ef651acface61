using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Match3Level
{
    /// <summary>
    /// One kind of chip a riddle box can release, with its weight.
    /// </summary>
    [Serializable]
    public class RiddleBoxItems
    {
        [XmlAttribute("id")]
        public int id;

        [XmlAttribute("weight")]
        [DefaultValue(1)]
        public int weight = 1;
    }
}
