/*
 * Keeps per-level ids and the last played level in PlayerPrefs. Each level's key is match3. plus
 * type, key and number, e.g. type Default, key forest and level 5 give match3.Default.forest.5.
 * GetInternalId returns the stored id, or creates, saves and returns a new GUID. ClearId blanks
 * the id, so the next call issues a fresh one. LastLevel reads and writes three separate keys.
 */
using UnityEngine;

public class Match3Internal
{
	public const string MATCH3_PREFIX = "match3.";

	public Match3Internal()
	{
	}

	private string GetLevelInfo(Match3Engine.Match3Type levelType, string levelKey, int level)
	{
		return $"{levelType}.{levelKey}.{level}";
	}

	private string GenerateActualId(Match3Engine.Match3Type levelType, string levelKey, int level)
	{
		string levelInfo = GetLevelInfo(levelType, levelKey, level);

		string newId = System.Guid.NewGuid().ToString();
		PlayerPrefs.SetString(MATCH3_PREFIX + levelInfo, newId);
		PlayerPrefs.Save();

		return newId;
	}

	public string GetInternalId(Match3Engine.Match3Type levelType, string levelKey, int level)
	{
		string actualId = PlayerPrefs.GetString(MATCH3_PREFIX + GetLevelInfo(levelType, levelKey,  level));
		if (string.IsNullOrEmpty(actualId))
		{
			actualId = GenerateActualId(levelType, levelKey, level);
		}
		return actualId;
	}

	public void ClearId(Match3Engine.Match3Type levelType, string levelKey, int level)
	{
		string levelInfo = GetLevelInfo(levelType, levelKey, level);
		string savedId = PlayerPrefs.GetString(MATCH3_PREFIX + levelInfo);
		if(!string.IsNullOrEmpty(savedId))
		{
			// Written as an empty string rather than deleted; GetInternalId treats empty as
			// missing.
			PlayerPrefs.SetString(MATCH3_PREFIX + levelInfo, string.Empty);
			PlayerPrefs.Save();
		}

	}

	const string LAST_LEVEL_TYPE = "last_level_type";
	const string LAST_LEVEL_KEY = "last_level_key";
	const string LAST_LEVEL = "last_level";

	public LevelCondition LastLevel{
		get{
			// Defaults are written only when all three keys are missing: Default type, empty key,
			// level 1.
			if (!PlayerPrefs.HasKey (LAST_LEVEL) &&  !PlayerPrefs.HasKey(LAST_LEVEL_TYPE) && !PlayerPrefs.HasKey(LAST_LEVEL_KEY))
			{
				PlayerPrefs.SetString (LAST_LEVEL_TYPE, Match3Engine.Match3Type.Default.ToString());
				PlayerPrefs.SetString (LAST_LEVEL_KEY, string.Empty);
				PlayerPrefs.SetInt (LAST_LEVEL, 1);
			}

            // Enum.Parse throws if the stored type name does not match a Match3Type member.
            Match3Engine.Match3Type levelType = (Match3Engine.Match3Type)System.Enum.Parse(typeof(Match3Engine.Match3Type), PlayerPrefs.GetString (LAST_LEVEL_TYPE));
			string levelKey = PlayerPrefs.GetString (LAST_LEVEL_KEY);
			int level = PlayerPrefs.GetInt (LAST_LEVEL);

            LevelCondition lc = new LevelCondition ();
			lc.match3Type = levelType;
			lc.match3TypeKey = levelKey;
			lc.match3Level = level;

			return lc;
		}
		// The setter does not call PlayerPrefs.Save, unlike the id methods above.
		set{
			PlayerPrefs.SetString (LAST_LEVEL_TYPE, value.match3Type.ToString ());
			PlayerPrefs.SetString (LAST_LEVEL_KEY, value.match3TypeKey.ToString());
			PlayerPrefs.SetInt (LAST_LEVEL, value.match3Level);
		}
	}
}
