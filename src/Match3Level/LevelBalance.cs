/*
 * A per-level balance entry whose fields map to XML attributes, plus an element list of rewards.
 * Lookups match it to a level file through levelId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;

namespace Match3Level {
    [Serializable]
    public class LevelBalance {
        [XmlAttribute("capacity")]
        public int capacity;

        /// <summary>
        /// Read from the file attribute; holds a level file name such as st007, which lookups
        /// compare with.
        /// </summary>
        [XmlAttribute("file")]
        public string levelId;

        [XmlAttribute("coins")]
        public int coins;

        [XmlAttribute("steps")]
        public int steps;

        [XmlAttribute("time")]
        public int time;

        /// <summary>
        /// With DefaultValue, XmlSerializer omits the attribute when the value equals that default,
        /// and a missing attribute reads back as the same default.
        /// </summary>
        [XmlAttribute("withoutReward")]
        [DefaultValue(false)]
        public bool withoutReward;

        [XmlArray("levelRewards")]
        [XmlArrayItem("reward")]
        public List<LevelReward> levelRewards;

        [XmlAttribute("boosterStep")]
        public int boosterStep;

        [XmlAttribute("share")]
        [DefaultValue(false)]
        public bool share;
        [XmlAttribute("levels_version")]
        [DefaultValue(0)]
        public int levelVersion;
        [XmlAttribute("d")]
        [DefaultValue(0)]
        public int  d;
        [XmlAttribute("levelDate")]
        [DefaultValue(0)]
        public int  levelDate;
        
    }
}
