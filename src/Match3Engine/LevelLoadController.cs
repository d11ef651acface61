/*
 * Resolves which match-3 level file to load, loads it and starts play. GetFieldData builds a path
 * from the static Match3Type, LevelKey and CurrentLevel, and may swap the file for a randomly
 * picked A/B variant. It stores the parsed field in currFieldData and the level's balance entry in
 * currLevelBalance. LoadLevel then builds the field, refills ChipSet and starts the session. A
 * separate creator path reads and writes level and balance XML in the streaming assets folder.
 * Balance and A/B scheme data are loaded lazily into static fields and shared by every call.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;
using Match3Engine.Creator;
using Match3Level;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Match3Engine
{
    public class LevelLoadController : MonoSingleton<LevelLoadController>
    {
        public class ABTestVariant
        {
            public int id;
            public string filename;
        }

        /// <summary>
        /// Compared with a level's jam id; a match produces the spider-jam task.
        /// </summary>
        private const int SpiderJamId = 7;

        public bool AutoLoad;

        private static int m_CurrentLevel;
        private static int m_CurrentOverrideLevel;
        private static Match3Type m_Match3Type;
        private static string m_LevelKey = string.Empty;

        /// <summary>
        /// Written by GetFieldData and GetCreatorFieldData and holds the last parsed field.
        /// GetFieldData returns it unchanged when cashed is true and its LevelId equals the
        /// resolved file name.
        /// </summary>
        public static FieldData currFieldData;
        /// <summary>
        /// The balance entry found for the last loaded level, or null when none matched;
        /// SaveLevelBalanceData writes it back.
        /// </summary>
        public static LevelBalance currLevelBalance;
        /// <summary>
        /// Loaded on first need and kept for all later lookups and saves.
        /// </summary>
        private static LevelsBalance _levelsBalance;
        /// <summary>
        /// Loaded from Levels/ABTestScheme on first need. While that asset is missing it stays null
        /// and loading is tried again on the next call.
        /// </summary>
        private static LevelsScheme _scheme;

        public static int CurrentLevel
        {
            get { return m_CurrentLevel; }
            set { m_CurrentLevel = value; }
        }

        public static int CurrentOverrideLevel
        {
            get
            {
                return m_CurrentOverrideLevel;
            }
            set
            {
                m_CurrentOverrideLevel = value;
            }
        }

        public static Match3Type Match3Type
        {
            get { return m_Match3Type; }
            set { m_Match3Type = value; }
        }

        public static string LevelKey
        {
            get { return m_LevelKey; }
            set { m_LevelKey = value; }
        }

        /// <summary>
        /// Set by GetFieldData: the player's A/B group id when a variant was picked, otherwise
        /// empty.
        /// </summary>
        public static string CurrentABGroupId { get; protected set; }

        public static ABTestVariant CurrentABVariant { get; protected set; }

        public static bool Completed { get; set; }

        /// <summary>
        /// The first group whose type and key match the current Match3Type and LevelKey, or null.
        /// </summary>
        public static LevelBalanceGroup CurrLevelBalanceGroup
        {
            get
            {
                LevelBalanceGroup[] groups = _levelsBalance.groups;
                return groups.FirstOrDefault(x => x.type == Match3Type && x.key == LevelKey);
            }
        }

        /// <summary>
        /// The number given to the last LoadLevel(int) call, or the one chosen by the creator path
        /// in Start; LoadCurrLevel reloads it.
        /// </summary>
        public static int loadedLevelNum { get; private set; }

        private void Start()
        {
            if (AutoLoad)
            {
                // Without a GameController the level defaults to 1.
                int levelNum = GameController.HasInstance ? GameController.Instance.GetMatch3Level() : 1;

                // A currentLevel other than -1 selects the creator path, which reads the level
                // from streaming assets. loadedLevelNum is set here because the FieldData overload
                // of LoadLevel does not set it.
                if (CreatorFieldAssistant.currentLevel != -1)
                {
                    levelNum = CreatorFieldAssistant.currentLevel;
                    loadedLevelNum = levelNum;
                    LoadLevel(GetCreatorFieldData(levelNum));
                    HUDController.Instance.ShowTaskPanel(levelNum);
                }
                else
                {
                    LoadLevel(levelNum);
                    HUDController.Instance.ShowTaskPanel(levelNum);
                }
            }
        }

        /// <summary>
        /// True only after GetFieldData picked a variant. Both values are set together there, and
        /// both are cleared when no variant applies.
        /// </summary>
        public static bool IsABTestLevel()
        {
            return !string.IsNullOrEmpty(CurrentABGroupId) && CurrentABVariant != null;
        }

        public static void LoadCurrLevel()
        {
            LoadLevel(loadedLevelNum);
        }

        public static void LoadLevel(int levelNum)
        {
            loadedLevelNum = levelNum;
            LoadLevel(GetFieldData(levelNum));
        }

        /// <summary>
        /// A null field does nothing and leaves Completed unchanged.
        /// </summary>
        public static void LoadLevel(FieldData fieldData)
        {
            if (fieldData == null)
                return;

            Field field = new Field(fieldData.width, fieldData.height);
            // Clearing first keeps the previous level's chips out of the new set. Fruits with a
            // probability of 0 or less are not added.
            ChipSet.Clear();
            if (fieldData.fruits != null)
            {
                foreach (Fruit fruit in fieldData.fruits)
                {
                    if (fruit.probability > 0)
                        ChipSet.AddChip(fruit.num, fruit.probability);
                }
            }

            FieldAssistant.main.CreateField(field, fieldData);

            SessionAssistant.main.StartSession();

            Completed = false;
        }

        /// <summary>
        /// Builds the goal list for a level. Each entry maps a localized, pluralized label to a
        /// pair of chip or item id and target count. The field comes from the creator files when
        /// CreatorFieldAssistant.currentLevel is not -1, otherwise from GetFieldData, which also
        /// reloads currFieldData and currLevelBalance and may pick a new A/B variant.
        /// Dictionary.Add throws if two goals give the same label. Returns null, not an empty
        /// dictionary, when the level has no goals.
        /// </summary>
        public static Dictionary<string, KeyValuePair<int, int>> GetLevelTasks(int levelNum)
        {
            FieldData fieldData;

            if (CreatorFieldAssistant.currentLevel == -1)
            {
                fieldData = GetFieldData(levelNum);
            }
            else
            {
                fieldData = GetCreatorFieldData(levelNum);
            }

            Dictionary<string, KeyValuePair<int, int>> tasks = new Dictionary<string, KeyValuePair<int, int>>();

            if (fieldData.photoFragments != null && fieldData.photoFragments.Length > 0)
            {
                tasks.Add(LocalizationUtils.GetPluralized("CollectGnome", "Match3", fieldData.photoFragments.Length),
                          new KeyValuePair<int, int>((int) ChipType.Fragment11, fieldData.photoFragments.Length));
            }

            if (fieldData.jam != null && fieldData.jam.total > 0)
            {
                // Only these two jam ids produce a task; any other jam id gives no jam goal.
                if (fieldData.jam.jamId == SpiderJamId)
                {
                    tasks.Add(LocalizationUtils.GetPluralized("CollectJam", "Match3", fieldData.jam.total),
                              new KeyValuePair<int, int>((int) ChipType.SpiderJam, fieldData.jam.total));
                }
                else if (fieldData.jam.jamId == (int)ChipType.IceMushroomJam)
                {
                    tasks.Add(LocalizationUtils.GetPluralized("CollectIceMushroom", "Match3", fieldData.jam.total),
                              new KeyValuePair<int, int>((int) ChipType.IceMushroomJam, fieldData.jam.total));
                }
            }

            #region Goals after A_B Task Bug

            if (fieldData.goal1 != null && fieldData.goal1.count > 0)
            {
                tasks.Add(LocalizationUtils.GetPluralized(Constants.GetLocalizationString(fieldData.goal1.colorId), "Match3", fieldData.goal1.count),
                          new KeyValuePair<int, int>(fieldData.goal1.colorId, fieldData.goal1.count));
            }

            if (fieldData.goal2 != null && fieldData.goal2.count > 0)
            {
                tasks.Add(LocalizationUtils.GetPluralized(Constants.GetLocalizationString(fieldData.goal2.colorId), "Match3", fieldData.goal2.count),
                          new KeyValuePair<int, int>(fieldData.goal2.colorId, fieldData.goal2.count));
            }

            if (fieldData.goal3 != null && fieldData.goal3.count > 0)
            {
                tasks.Add(LocalizationUtils.GetPluralized(Constants.GetLocalizationString(fieldData.goal3.colorId), "Match3", fieldData.goal3.count),
                          new KeyValuePair<int, int>(fieldData.goal3.colorId, fieldData.goal3.count));
            }

            #endregion

            #region Additional goals

            if (fieldData.yogurt != null && fieldData.yogurt.count > 0)
            {
                tasks.Add(LocalizationUtils.GetPluralized(
                        "ClearHoney", "Match3", fieldData.yogurt.count),
                    new KeyValuePair<int, int>((int) ChipType.Yogurt3x3, fieldData.yogurt.count));
            }

            // Whether lizards are a goal depends on maxOnField, but the target count is
            // lizardLevelTarget.
            if (fieldData.lizardSettings != null && fieldData.lizardSettings.maxOnField > 0)
            {
                tasks.Add(LocalizationUtils.GetPluralized(
                        "CollectLizards", "Match3", fieldData.lizardSettings.lizardLevelTarget),
                    new KeyValuePair<int, int>((int) ChipType.Lizard, fieldData.lizardSettings.lizardLevelTarget));
            }

            int i;
            for (i = 0; i < fieldData.collectibleItems.Length; i++)
            {
                CollectibleItem item = fieldData.collectibleItems[i];
                // Only items flagged as collectible become goals, and the item id serves as the
                // first value of the pair.
                if (item.collectible)
                {
                    tasks.Add(LocalizationUtils.GetPluralized(Constants.GetLocalizationString(item.id), "Match3", item.total),
                              new KeyValuePair<int, int>(item.id, item.total));
                }
            }

            #endregion

            // Counts diamonds across all cells. A cell whose oldMud contains DOUBLE_DIAMONDS adds
            // 2, one containing only DIAMONDS adds 1, and positive coins add their value. For
            // example, oldMud DOUBLE_DIAMONDS with coins 3 gives 5.
            int diamondLetterCount = 0;
            foreach (LineData line in fieldData.lines)
            {
                foreach (CellData cell in line.cells)
                {
                    if (string.IsNullOrEmpty(cell.oldMud) && cell.coins <= 0)
                        continue;

                    // DOUBLE_DIAMONDS is tested first because it also contains DIAMONDS and would
                    // otherwise count as 1.
                    if (cell.oldMud != null && cell.oldMud.IndexOf("DOUBLE_DIAMONDS") != -1)
                        diamondLetterCount += 2;
                    else if (cell.oldMud != null && cell.oldMud.IndexOf("DIAMONDS") != -1)
                        diamondLetterCount++;

                    if (cell.coins > 0)
                        diamondLetterCount += cell.coins;
                }
            }

            if (diamondLetterCount > 0)
            {
                tasks.Add(LocalizationUtils.GetPluralized(Constants.GetLocalizationString((int) ChipType.Diamond), "Match3", diamondLetterCount),
                          new KeyValuePair<int, int>((int) ChipType.Diamond, diamondLetterCount));
            }

            return tasks.Count > 0 ? tasks : null;
        }

        /// <summary>
        /// Walks the scheme in three steps: the group matching type and key, then its A/B group
        /// with the given id, then the level entry with the given key. Returns null if any step
        /// finds nothing. SingleOrDefault throws when more than one entry matches at a step, so
        /// each of these keys must be unique within its list.
        /// </summary>
        public static ABTestVariant GetABTestVariant(Match3Type groupType, string groupKey, string abTestGroupId,
                                                     string levelKey)
        {
            if (_scheme == null)
            {
                TextAsset xml = AssetBundlesLoader.Instance.GetMatch3TextData(null, "Levels/ABTestScheme");
                if (xml)
                {
                    LevelLoaderXML xmlLoader = new LevelLoaderXML(new MemoryStream(xml.bytes));
                    _scheme = xmlLoader.Load<LevelsScheme>();
                }
            }

            if (_scheme != null)
            {
                LevelSchemeGroup group = _scheme.groups.SingleOrDefault(x => x.type == groupType && x.key == groupKey);
                if (group != null && group.abGroups != null)
                {
                    ABGroup abGroup = group.abGroups.SingleOrDefault(x => x.groupId == abTestGroupId);
                    if (abGroup != null && abGroup.levels != null)
                    {
                        ABLevel abLevel = abGroup.levels.SingleOrDefault(x => x.key == levelKey);
                        if (abLevel != null)
                        {
                            ABTestVariant abTestVariant = new ABTestVariant();
                            // UnityEngine's integer Random.Range excludes the upper bound, so with
                            // 3 variants the id is 0, 1 or 2 and indexes the variant list
                            // directly.
                            abTestVariant.id = Random.Range(0, abLevel.variants.Length);
                            abTestVariant.filename = abLevel.variants[abTestVariant.id].filename;
                            return abTestVariant;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves the level file, loads it into currFieldData and places its balance entry in
        /// currLevelBalance. A/B selection and the A/B record are updated before the cashed check,
        /// so a cached return still re-rolls the variant.
        /// </summary>
        public static FieldData GetFieldData(int levelNum, bool cashed = false)
        {
            string fileName = "Levels/";

            string abGroupId = GameController.HasInstance ? GameController.Instance.GetABTestGroupId() : string.Empty;

            if (_levelsBalance == null)
            {
                TextAsset xml = AssetBundlesLoader.Instance.GetMatch3TextData(null, fileName + "Match3Levels");
                if (xml)
                {
                    LevelLoaderXML xmlLoader = new LevelLoaderXML(new MemoryStream(xml.bytes));
                    _levelsBalance = xmlLoader.Load<LevelsBalance>();
                }
            }

            string levelKey = string.Empty;
            // For a typed level the number argument is replaced by CurrentLevel. The folder
            // becomes Levels/, type and key lowercased together, while the file name appended
            // later keeps its case.
            if (Match3Type != Match3Type.none)
            {
                levelKey = LevelKey;
                fileName += Match3Type + "/" + LevelKey + "/";
                fileName = fileName.ToLower();
                levelNum = CurrentLevel;
            }

            // Level and variant 0 mark that no variant applies.
            ABTestData abTestData = StorageController.Instance.data.abData;
            // D3 pads to at least three digits: level 7 becomes st007, 123 gives st123 and 1234
            // gives st1234.
            string fileLevel = "st" + levelNum.ToString("D3");

            CurrentABVariant = null;
            if (!string.IsNullOrEmpty(abGroupId))
            {
                abTestData.level = 0;
                abTestData.variant = 0;

                CurrentABVariant = GetABTestVariant(Match3Type, levelKey, abGroupId, fileLevel);
                if (CurrentABVariant != null)
                {
                    // The variant file replaces the default st name, so the balance lookup below
                    // also searches by the variant's file name.
                    fileLevel = CurrentABVariant.filename;

                    CurrentABGroupId = abGroupId;

                    abTestData.level = levelNum;
                    abTestData.variant = CurrentABVariant.id;
                }
                else
                {
                    CurrentABGroupId = string.Empty;

                    abTestData.level = 0;
                    abTestData.variant = 0;
                }
            }
            else
            {
                CurrentABGroupId = string.Empty;

                abTestData.level = 0;
                abTestData.variant = 0;
            }

            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.Log(string.Format("Level: {0}", fileLevel));
            }

            if (cashed && currFieldData != null && currFieldData.LevelId == fileLevel)
                return currFieldData;

            fileName += fileLevel;

            LevelData copyXml = AssetBundlesLoader.Instance.GetMatch3LevelData(null, fileName);
            LevelData levelData = copyXml;
            // LevelId stores the resolved file name, which the cashed check compares against on
            // later calls.
            currFieldData = levelData.levelData;
            currFieldData.LevelId = fileLevel;
            // Cleared first, so a level without a balance entry leaves null instead of the
            // previous level's entry.
            currLevelBalance = null;

            // Groups are matched by type and key, then entries inside them by file name.
            foreach (LevelBalanceGroup levelBalanceGroup in _levelsBalance.groups)
            {
                if (levelBalanceGroup.type != Match3Type)
                    continue;

                if (levelBalanceGroup.key != levelKey)
                    continue;

                foreach (LevelBalance levelBalance in levelBalanceGroup.levels)
                {
                    if (levelBalance.levelId == fileLevel)
                    {
                        currLevelBalance = levelBalance;
                        break;
                    }
                }
            }


            LevelKey = levelKey;

            return currFieldData;
        }

        /// <summary>
        /// Reads the level from streaming assets as st###.xml, and reads Match3Levels.xml from
        /// there when the balance is not yet loaded. The balance is searched only in groups with an
        /// empty key and the current Match3Type.
        /// </summary>
        public static FieldData GetCreatorFieldData(int levelNum)
        {

            string fileLevel = "st" + levelNum.ToString("D3");

            if (_levelsBalance == null)
            {
                string path = string.Empty;

                path = Application.streamingAssetsPath + "/Match3Levels.xml";
                LevelLoaderXML xmlLoader = new LevelLoaderXML(path);
                _levelsBalance = xmlLoader.Load<LevelsBalance>();
            }

            string levelKey = string.Empty;
            
            currLevelBalance = null;

            foreach (LevelBalanceGroup levelBalanceGroup in _levelsBalance.groups)
            {
                if (levelBalanceGroup.type != Match3Type)
                    continue;

                if (levelBalanceGroup.key != levelKey)
                    continue;

                foreach (LevelBalance levelBalance in levelBalanceGroup.levels)
                {
                    if (levelBalance.levelId == fileLevel)
                    {
                        currLevelBalance = levelBalance;
                        Debug.Log(currLevelBalance);
                        break;
                    }
                }
            }

            
            string path2 = string.Empty;
            path2 = Application.streamingAssetsPath + "/" + fileLevel + ".xml";
            LevelLoaderXML xmlLoader2 = new LevelLoaderXML(path2);

            LevelData levelData = xmlLoader2.Load<LevelData>();
            currFieldData = levelData.levelData;
            // LevelId here is the bare number, for example "7", not the st007 form that
            // GetFieldData stores.
            currFieldData.LevelId = levelNum.ToString();
            return currFieldData;
            
            
        }

        /// <summary>
        /// Saves the balance data for the same level number first, then writes the field as
        /// st###.xml under streaming assets in UTF-8. The loader built over an empty MemoryStream
        /// is used only for its Save to that path.
        /// </summary>
        public static void SaveFieldData(FieldData fieldData, int levelNumber)
        {

            string fileLevel = "st" + levelNumber.ToString("D3");
            string path = string.Empty;

            path = Application.streamingAssetsPath + "/" + fileLevel + ".xml";
            LevelLoaderXML xmlLoader = new LevelLoaderXML(new MemoryStream());

            LevelData levelData = new LevelData();
            levelData.levelData = fieldData;

            SaveLevelBalanceData(levelNumber);
            xmlLoader.Save(levelData, path, "UTF-8");
        }

        /// <summary>
        /// Looks in groups of the current type with an empty key for the entry whose file name
        /// matches the level, and replaces it with currLevelBalance. It then writes the whole
        /// balance set to Match3Levels.xml. Nothing is added when no entry matches, and without
        /// currLevelBalance the loaded set is written unchanged.
        /// </summary>
        public static void SaveLevelBalanceData(int levelNumber)
        {
            string fileLevel = "st" + levelNumber.ToString("D3");
            string path = string.Empty;

            path = Application.streamingAssetsPath + "/" + "Match3Levels" + ".xml";
            LevelLoaderXML xmlLoader = new LevelLoaderXML(path);

            if (_levelsBalance == null)
            {
                _levelsBalance = xmlLoader.Load<LevelsBalance>();
            }

            
            string levelKey = string.Empty;

            if (currLevelBalance != null)
            {
                for (int j = 0; j < _levelsBalance.groups.Length; j++)
                {
                    if (_levelsBalance.groups[j].type != Match3Type)
                        continue;

                    if (_levelsBalance.groups[j].key != levelKey)
                        continue;

                    for (int i = 0; i < _levelsBalance.groups[j].levels.Length; i++)
                    {
                        if (_levelsBalance.groups[j].levels[i].levelId == fileLevel)
                        {
                            _levelsBalance.groups[j].levels[i] = currLevelBalance;
                            break;
                        }
                    }
                }
            }

            if (_levelsBalance != null)
                xmlLoader.Save(_levelsBalance, path, "UTF-8");

        }

    }
}
