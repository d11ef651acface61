/*
 * XML-mapped shapes for two documents that both use a "root" element. LevelsBalance reads balance
 * groups under LevelGroupData. LevelsScheme reads scheme groups under LevelGroups, each holding AB
 * groups of levels with their variants.
 */
using System;
using System.Xml.Serialization;


namespace Match3Level
{
    public class LevelSchemeGroup
    {
        [XmlAttribute("type")]
        public Match3Engine.Match3Type type;
        [XmlAttribute("key")]
        public string key;
        [XmlArray("ABGroups")]
        [XmlArrayItem("ABGroup")]
        public ABGroup[] abGroups;
    }

    public class ABGroup
    {
        [XmlAttribute("name")]
        public string groupId;
        [XmlArray("Levels")]
        [XmlArrayItem("Level")]
        public ABLevel[] levels;
    }

    public class ABLevel
    {
        [XmlAttribute("key")]
        public string key;
        [XmlArray("Variants")]
        [XmlArrayItem("Variant")]
        public ABLevelVariant[] variants;
    }

    /// <summary>
    /// Shares the "root" element name with LevelsScheme. The two are told apart only by the array
    /// element name, LevelGroupData versus LevelGroups.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("root")]
    public class LevelsBalance
    {
        [XmlArray("LevelGroupData")]
        [XmlArrayItem("LevelGroup")]
        public LevelBalanceGroup[] groups;
    }

    [XmlRootAttribute("root")]
    public class LevelsScheme
    {
        [XmlArray("LevelGroups")]
        [XmlArrayItem("LevelGroup")]
        public LevelSchemeGroup[] groups;
    }
}
