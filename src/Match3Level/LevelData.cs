using System;
using System.Xml.Serialization;

namespace Match3Level
{
    /// <summary>
    /// Root of a level file.
    /// </summary>
    [Serializable]
    [XmlRoot("LevelData")]
    public class LevelData
    {
        [XmlElement("FieldData")]
        public FieldData levelData;
    }
}
