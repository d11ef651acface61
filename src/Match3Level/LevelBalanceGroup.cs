/*
 * XML-mapped group of level balance entries, keyed by type, key and typeId, with levels read from
 * <LevelData><level> elements.
 */
using Match3Engine;
using System.Xml.Serialization;

namespace Match3Level
{
    [System.Serializable]
    public class LevelBalanceGroup
    {
        [XmlAttribute("type")]
        public Match3Type type;
        [XmlAttribute("key")]
        public string key;
        [XmlAttribute("typeId")]
        public int typeId;
        [XmlArray("LevelData")]
        [XmlArrayItem("level")]
        public LevelBalance[] levels;
    }
}
