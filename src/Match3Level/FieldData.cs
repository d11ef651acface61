/*
 * Describes one level for XML serialisation. It holds the chipset choice, grid rows of cells,
 * fruits, and optional sections for rainbow placement, jam, nuts, three goals, lizards, yogurt,
 * corn, photo fragments and collectible items. Grid accessors index rows by y and then cells by x.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Match3Engine.Abilities;
using Match3Engine.Utility.Navigation;

using UnityEngine;

namespace Match3Level
{
    [Serializable]
    public class FieldData
    {
        public ChipsetVersion chipset;

        /// <summary>
        /// ChipSet's constructor maps each of these values to an IChipset implementation.
        /// </summary>
        public enum ChipsetVersion
        {
            Default = 0,
            DefaultUpgrade = 1,
            CountWeight = 2
        }
		public string LevelId;
        public bool fixedTasks;

        [XmlElement("Row")]
        public LineData[] lines;

        [XmlArray("Fruits")]
        [XmlArrayItem("fruit")]
        public Fruit[] fruits;

        [XmlElement("RainbowProbability")]
        [DefaultValue(0)]
        public RainbowProbability rainbowProbability;

        [XmlElement("Jam")]
        public Jam jam;

        [XmlElement("Nuts")]
        public Nuts nuts;

        [XmlElement("Goal1")]
        public Goal1 goal1;
        [XmlElement("Goal2")]
        public Goal2 goal2;
        [XmlElement("Goal3")]
        public Goal3 goal3;

        [XmlElement("LizardSettings")]
        public LizardSettings lizardSettings;

        [XmlElement("GoalYogurt")]
        public GoalYogurt yogurt;
        
        [XmlElement("CornSettings")]
        public CornSettings cornSettings;

        [XmlArray("PhotoFragments")]
        [XmlArrayItem("photo")]
        public PhotoFragment[] photoFragments;

        /// <summary>
        /// Starts as an empty array, so CollectLevelLogic.Initialize can loop over it for a
        /// FieldData that has no collectible items added.
        /// </summary>
        [XmlElement("CollectibleItem")]
        public CollectibleItem[] collectibleItems = new CollectibleItem[0];

        /// <summary>
        /// Taken from the first row, so it needs at least one row and assumes every row has that
        /// length.
        /// </summary>
        public int width { get { return lines[0].Count; } }
        public int height { get { return lines.Length; } }

        /// <summary>
        /// chipCount is the number of fruit entries, so it needs fruits to be set.
        /// </summary>
        public int chipCount { get { return this.fruits.Length; } }

        /// <summary>
        /// field[x, y] and GetCell(x, y) both read lines[y].cells[x]; x picks the cell within row
        /// y.
        /// </summary>
        public CellData this[int x, int y]
        {
            get { return this.lines[y].cells[x]; }
        }

        public CellData GetCell(int x, int y)
        {
            return this.lines[y].cells[x];
        }
    }
}
