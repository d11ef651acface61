/*
 * Holds the settings for one cell of a match-3 level grid. Each field maps to an XML attribute
 * through XmlSerializer. DefaultValue lets the serializer leave out any attribute equal to its
 * default. Reading back does not apply DefaultValue, so the field initializers supply the value of
 * any attribute missing from the file.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine.Serialization;

namespace Match3Level
{
	/// <summary>
	/// XmlSerializer builds instances through the implicit public parameterless constructor, so
	/// adding a constructor with parameters needs an explicit parameterless one as well.
	/// </summary>
	[Serializable]
	public class CellData
	{
		/// <summary>
		/// The -1 initializer has to match DefaultValue(-1). A cell with id -1 is written without
		/// the attribute, and on load the initializer restores -1. If the two differ, a saved value
		/// can come back as something else.
		/// </summary>
		[XmlAttribute("id")]
		[DefaultValue(-1)]
		public int id = -1;
		[XmlAttribute("cell")]
		[DefaultValue(false)]
		public bool exists;
		[XmlAttribute("birth")]
		[DefaultValue(false)]
		public bool birth;
		[XmlAttribute("collector")]
		[DefaultValue(false)]
		public bool collector;
		[XmlAttribute("fruitBox")]
		[DefaultValue(false)]
		public bool isFruitBox;
		[XmlAttribute("isChipsFountainWell")]
		[DefaultValue(false)]
		public bool isChipsFountainWell;
		/// <summary>
		/// The C# name and the XML name differ here. The field can be renamed freely, but changing
		/// "rope" stops existing level files from filling it.
		/// </summary>
		[XmlAttribute("rope")]
		[DefaultValue(0)]
		public int locks;
		[XmlAttribute("blockFull")]
		[DefaultValue(false)]
		public bool blockFull;
		/// <summary>
		/// FormerlySerializedAs only affects Unity's own serializer, so Unity data stored under the
		/// old name "blockFull" goes into this string field. It has no effect on XML reading, which
		/// uses "oldBlockFull".
		/// </summary>
		[XmlAttribute("oldBlockFull")]
		[FormerlySerializedAs("blockFull")]
		[DefaultValue("")]
		public string oldBlockFull;
		[XmlAttribute("block")]
		[DefaultValue(-1)]
		public int colorBlock = -1;
		[XmlAttribute("box_level")]
		[DefaultValue(0)]
		public int boxLevel;
		[XmlAttribute("ice")]
		[DefaultValue(0)]
		public int ice;
		[XmlAttribute("addMove")]
		[DefaultValue(0)]
		public int countFreeMoves;
		[XmlAttribute("borderL")]
		[DefaultValue(false)]
		public bool borderLeft;
		[XmlAttribute("borderR")]
		[DefaultValue(false)]
		public bool borderRight;
		[XmlAttribute("borderU")]
		[DefaultValue(false)]
		public bool borderUpper;
		[XmlAttribute("borderD")]
		[DefaultValue(false)]
		public bool borderDown;
		[XmlAttribute("streamNum")]
		[DefaultValue(0)]
		public int streamNum;
		[XmlAttribute("streamLen")]
		[DefaultValue(0)]
		public int streamLenght;
		[XmlAttribute("streamCel")]
		[DefaultValue(false)]
		public bool streamCel;
		[XmlAttribute("rabbitHole")]
		[DefaultValue(0)]
		public int rabbitHole;
		[XmlAttribute("mud")]
		[DefaultValue(0)]
		public int mud;
		[XmlAttribute("coins")]
		[DefaultValue(0)]
		public int coins;
		[XmlAttribute("oldMud")]
		[FormerlySerializedAs("mud")]
		[DefaultValue("")]
		public string oldMud;
		[XmlAttribute("rock")]
		[DefaultValue(false)]
		public bool rock;
		[XmlAttribute("oldRock")]
		[FormerlySerializedAs("rock")]
		[DefaultValue("")]
		public string oldRock;
		[XmlAttribute("leaf")]
		[DefaultValue(0)]
		public int leaf;
		[XmlAttribute("water")]
		[DefaultValue(false)]
		public bool water;
		[XmlAttribute("whole")]
		[DefaultValue(false)]
		public bool whole;
		[XmlAttribute("fruit")]
		[DefaultValue(-1)]
		public int fruit = -1;
		[XmlAttribute("bombPower")]
		[DefaultValue(0)]
		public int bombPower;
		[XmlAttribute("yogurt")]
		[DefaultValue(0)]
		public int yogurt;
		[XmlAttribute("ladyBug")]
		[DefaultValue(0)]
		public int ladyBug;
		[XmlAttribute("lizardCol")]
		[DefaultValue(0)]
		public int lizardColor;
		[XmlAttribute("lizardBirth")]
		[DefaultValue(false)]
		public bool lizardBirth;
		[XmlAttribute("lizardExtBirth")]
		[DefaultValue(false)]
		public bool lizardExtBirth;
		[XmlAttribute("cornCol")]
		[DefaultValue(0)]
		public int cornColor;
		[XmlAttribute("lawnmowerBottleCount")]
		[DefaultValue(0)]
		public int lawnmowerBottleCount;
		[XmlAttribute("lawnmowerDirection")]
		[DefaultValue(-1)]
		public int lawnmowerDirection = -1;
		/// <summary>
		/// The float default of 0f is compared by exact equality, so only an exact 0 is left out of
		/// the output.
		/// </summary>
		[XmlAttribute("lawnmowerSpeed")]
		[DefaultValue(0f)]
		public float lawnmowerSpeed;
		[XmlAttribute("lawnmowerTargetColor")]
		[DefaultValue(-1)]
		public int lawnmowerTargetColor = -1;
		[XmlAttribute("destroyExplosionRadius")]
		[DefaultValue(0)]
		public int destroyExplosionRadius;
		[XmlAttribute("width")]
		[DefaultValue(0)]
		public int width;
		[XmlAttribute("height")]
		[DefaultValue(0)]
		public int height;
		[XmlAttribute("bottleCapacity")]
		[DefaultValue(-1)]
		public int bottleCapacity = -1;
		/// <summary>
		/// Several target colors are packed into one attribute string. The empty-string initializer
		/// matches the default, so a missing attribute gives "" rather than null.
		/// </summary>
		[XmlAttribute("bottleTargetColors")]
		[DefaultValue("")]
		public string bottleTargetColors = string.Empty;
		[XmlAttribute("pumpkinCapacity")]
		[DefaultValue(-1)]
		public int pumpkinCapacity = -1;
		[XmlAttribute("riddleBoxSpawnMoves")]
		[DefaultValue(0)]
		public int riddleBoxSpawnMoves;
		[XmlAttribute("riddleBoxSpawnCount")]
		[DefaultValue(0)]
		public int riddleBoxSpawnCount;
		[XmlAttribute("coloredItemTargetColors")]
		[DefaultValue("")]
		public string coloredItemTargetColors = string.Empty;
		[XmlAttribute("toyInside")]
		[DefaultValue(false)]
		public bool toyInside;
		[XmlAttribute("colorBallColor")]
		[DefaultValue(-1)]
		public int colorBallColor = -1;
		/// <summary>
		/// The default here is 1, not 0, so a cell whose attribute is absent loads with a power
		/// level of 1.
		/// </summary>
		[XmlAttribute("toyBoxPowerLevel")]
		[DefaultValue(1)]
		public int toyBoxPowerLevel = 1;
		/// <summary>
		/// The field name hp is written and read as "iceBombHP".
		/// </summary>
		[XmlAttribute("iceBombHP")]
		[DefaultValue(1)]
		public int hp = 1;
		/// <summary>
		/// XML attribute names are case-sensitive, so this capitalised name has to match the files
		/// exactly.
		/// </summary>
		[DefaultValue(1)]
		[XmlAttribute("IceBombMoveDelay")]
		public int IceBombMoveDelay = 1;
		[XmlAttribute("MoveDirection")]
		[DefaultValue(-1)]
		public int MoveDirection = -1;
		[XmlAttribute("PantherTarget")]
		[DefaultValue(false)]
		public bool PantherTarget;

		/// <summary>
		/// Without an XmlAttribute this array is serialized as child elements rather than an
		/// attribute. It stays null when the element holds none.
		/// </summary>
		public RiddleBoxItems[] riddleBoxItems;
	}
}
