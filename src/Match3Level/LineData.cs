using System;
using System.Xml.Serialization;

namespace Match3Level
{
    /// <summary>
    /// One row of the level grid; Row 0 of the file is the bottom row of the field.
    /// </summary>
    [Serializable]
    public class LineData
    {
        [XmlElement("Cell")]
        public CellData[] cells;

        public int Count
        {
            get { return cells.Length; }
        }
    }
}
