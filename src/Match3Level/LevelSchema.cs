/*
 * Defines the XML-bound level settings and a loader that reads and writes them with XmlSerializer.
 * Field names map to the attribute names given in XmlAttribute, such as count to sum and
 * bornMovesCount to birth_delay. LevelLoaderXML reads from either a file name, opened on the first
 * Load, or a given stream, and closes that stream after deserializing. Save writes to whatever
 * file name it is passed.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using System.Xml;
using UnityEngine;
using Match3Engine;

// all class/s that depends on XmlSerialization, Serializable attributes.

namespace Match3Level
{
    [Serializable]
    public class Jam
    {
        [XmlAttribute("chance")]
        [DefaultValue(0)]
        public int chance;
        [XmlAttribute("max_on_field")]
        [DefaultValue(0)]
        public int max;
        [XmlAttribute("goal")]
        [DefaultValue(0)]
        public int total;
        /// <summary>
        /// The initializer matches DefaultValue, so a missing jamId reads as 7 and a value of 7 is
        /// left out when saving. For the other fields, both sides are 0.
        /// </summary>
        [XmlAttribute("jamId")]
        [DefaultValue(7)]
        public int jamId = 7;
    }

    [Serializable]
    public class Goal1
    {
        [XmlAttribute("fruit")]
        [DefaultValue(0)]
        public int colorId;
        [XmlAttribute("sum")]
        [DefaultValue(0)]
        public int count;
    }
    
    [Serializable]
    public class Goal2
    {
        [XmlAttribute("fruit")]
        [DefaultValue(0)]
        public int colorId;
        [XmlAttribute("sum")]
        [DefaultValue(0)]
        public int count;
    }
    
    [Serializable]
    public class Goal3
    {
        [XmlAttribute("fruit")]
        [DefaultValue(0)]
        public int colorId;
        [XmlAttribute("sum")]
        [DefaultValue(0)]
        public int count;
    }

    [Serializable]
    public class GoalYogurt
    {
        /// <summary>
        /// XmlIgnore keeps count out of reading and writing, so it stays 0 after a load.
        /// </summary>
        [XmlIgnore]
        public int count;
    }

    [Serializable]
    public class LizardSettings
    {
        [XmlAttribute("birth_delay")]
        [DefaultValue(0)]
        public int bornMovesCount;
        [XmlAttribute("rebirth_delay")]
        [DefaultValue(0)]
        public int reBornMovesCount;
        [XmlAttribute("goal")]
        [DefaultValue(0)]
        public int lizardLevelTarget;
        [XmlAttribute("max_on_field")]
        [DefaultValue(0)]
        public int maxOnField;
    }
}

namespace Match3Engine
{
    /// <summary>
    ///   Class reads/writes data about game levels from/to XML file.
    /// </summary>
    public sealed class LevelLoaderXML
    {
        private string _filename;
        private Stream _inputStream;

        public LevelLoaderXML(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException("filename");
            this._filename = filename;
            this._inputStream = null;
        }

        public LevelLoaderXML(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            this._filename = null;
            this._inputStream = stream;
        }

        public T Load<T>()
        {
            var mySerializer = new XmlSerializer(typeof(T));

            // A missing file makes FileMode.Open throw FileNotFoundException.
            if(_inputStream == null) _inputStream = new FileStream(this._filename, FileMode.Open);

            // A document with a DTD makes the reader throw, and with no resolver, no external
            // resources are fetched.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            T obj;
            using (var reader = XmlReader.Create(_inputStream, readerSettings))
            {
                obj = (T)mySerializer.Deserialize(reader);
            }

            // The stream is closed after each Load, including one handed to the constructor.
            _inputStream.Close();

            return obj;
        }

        /// <param name="encodingString">UTF-8, UTF-16, etc</param>
        public void Save<T>(T obj, string fileName, string encodingString = "UTF-8")
        {
            var mySerializer = new XmlSerializer(typeof(T));

            // GetEncoding throws ArgumentException for an unknown name.
            var encoding = System.Text.Encoding.GetEncoding(encodingString);

            // An existing file is overwritten, not appended to.
            using (var writer = new StreamWriter(fileName, false, encoding))
            {
                mySerializer.Serialize(writer, obj);
            }
        }
    }
}

namespace Match3Level
{
    public class ABLevelVariant
    {
        [XmlAttribute("filename")]
        public string filename;
    }
}
