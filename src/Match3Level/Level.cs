/*
 * XML-mapped level settings: the corn spawn chance and the maximum number on the field, a board
 * spot, and a rainbow probability with the sides it applies to. DefaultValue(0) lets XmlSerializer
 * leave out attributes equal to zero, and missing attributes read as 0.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Match3Level
{
    [Serializable]
    public class CornSettings
    {
        /// <summary>
        /// Вероятность спавна.
        /// </summary>
        [XmlAttribute("chance"), DefaultValue(0)]
        public int chance;

        /// <summary>
        /// Макс. кол-во на поле.
        /// </summary>
        [XmlAttribute("max_on_field"), DefaultValue(0)]
        public int max;
    }

    [Serializable]
    public class Spot
    {
        [XmlAttribute("x"), DefaultValue(0)]
        public int x;

        [XmlAttribute("y"), DefaultValue(0)]
        public int y;
    }

    [Serializable]
    public class RainbowProbability
    {
        [XmlAttribute("probability"), DefaultValue(0)]
        public float probability;

        /// <summary>
        /// Serialized as a Sides element that contains one side element for each Match3Engine.Side
        /// value.
        /// </summary>
        [XmlArray("Sides"), XmlArrayItem("side")]
        public Match3Engine.Side[] sides;
    }
}
