/*
 * Holds the player's saved progress. Currencies live in a runtime dictionary keyed by currency
 * type and are mirrored in a serialized list. InitCurrency fills the dictionary from the list and
 * from currency settings. Update copies dictionary values back into the list, and Apply pushes
 * list values into the dictionary. Update, Apply and the constructor also add any additional
 * match-3 entries from settings that are missing by type and key. Saved levels of existing entries
 * are left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Match3Engine;
using UnityEngine;

[Serializable]
public class ProgressData : BaseData, ISerializationCallbackReceiver
{
	public int Hearts;
	public bool gdpr;
	public List<AdditionalMatch3Data> additionalMatch3Levels = new List<AdditionalMatch3Data>();

	public List<string> ScheduledFUEs = new List<string>();
	/// <summary>
	/// Sized in the constructor to the number of BoosterType values. GetBooster and AddBooster
	/// index by (int)type, so a type whose value is at or beyond the array length throws.
	/// </summary>
	public int[] Boosters = new int[0];
	public int[] BoostsUsedCounter = new int[0];
	public int Match3Level;
	public int Fails;
	public bool Match3LevelStarted;
	public bool Match3Entered;
	public string mk;
	public bool WaitingForNextHeart;
	public int NextHeartRecoveryTime;
	public int InfinityLivesStartTime;
	public int InfinityLivesFinishTime;
	public int SaveTime;
	public int WinningStreak;
	public int LosingStreak;
	public bool UsedMessegesEver;
	public int InviteFriendsAttemtsCount;
	public int LastLevelWithInviteFriends;
	public int LastLevelWithFacebookReminder;
	public int FacebookReminderAttemtsCount;
	public int LevelsInRowWithOutFail;
	public int LastLevelCompleted;
	public bool EverLoginToFacebook;
	public bool GiveFBGift;
	public List<AchievementData> CompletedAchievements = new List<AchievementData>();

	public bool EverRatedUs;
	public bool EverFollowUs;

	public long LastSaveDate { get; set; }

	public int BuildNumber;
	public int MinSupportedVersion;
	public string syncValue;
	public string did;
	public DevToDev devToDev;

    [NonSerialized]
    private Dictionary<int, int> m_Currency = new Dictionary<int, int>();
    /// <summary>
    /// Fills the dictionary the first time it is read while empty. Direct uses of m_Currency, as in
    /// HasCurrency and SetCurrency, skip this step.
    /// </summary>
    public Dictionary<int, int> Currency
    {
        get
        {
            TryInitCurrency();

            return m_Currency;
        }
    }

    [SerializeField]
    List<CurrencyData> Currencys = new List<CurrencyData>
    {
        new CurrencyData { type = SoftCurrencyType.Stars, value = 0 },
        new CurrencyData { type = SoftCurrencyType.Coins, value = 300 },
        new CurrencyData { type = SoftCurrencyType.Materials, value = 0 },
    };
    public void SpendDevToDevCoins(int coins)
	{
		this.devToDev.coinsSpent += coins;
	}

	public void ResetDevToDevStats()
	{
		this.devToDev.coinsSpent = 0;
		this.devToDev.lastSaveTime = 0;
	}

	[Serializable]
	public struct AchievementData
	{
		public SocialServices.AchievementIds id;

		public bool value;
	}

	[Serializable]
	public struct DevToDev
	{
		public int lastSaveTime;

		public int coinsSpent;
	}

	public ProgressData()
	{
		Hearts = ResourceManager.GetGameSettings().maxHearts;
		Match3Level = 1;

        BuildNumber = ResourceManager.GetGeneralSettings().GetBuildNumber();
		int specialMinSupportedVersion = ResourceManager.GetGameSettings().minSupportedVersion;

		if (specialMinSupportedVersion != 0)
		{
			// MinSupportedVersion is still 0 at this point, so a setting of 12 gives 12 and a
			// negative setting gives 0.
			MinSupportedVersion = Math.Max(MinSupportedVersion, specialMinSupportedVersion);
		}
		else
		{
			MinSupportedVersion = 0;
		}

		Boosters = new int[Enum.GetValues(typeof(BoosterType)).Length];
		BoostsUsedCounter = new int[Enum.GetValues(typeof(BoosterType)).Length];

		this.devToDev = default(DevToDev);

		Match3Settings match3Settings = ResourceManager.GetMatch3Settings();
		// The list has just been created empty, so every settings entry is added with its
		// configured level unless settings repeat a type and key pair.
		foreach (AdditionalMatch3Data match3 in match3Settings.match3List)
		{
			if (additionalMatch3Levels.Find(x => x.type == match3.type && x.key == match3.key) == null)
			{
				AdditionalMatch3Data new3 = new AdditionalMatch3Data { key = match3.key, type = match3.type, level = match3.level };
				additionalMatch3Levels.Add(new3);
			}
		}
    }

	public void UpdateSyncValue()
	{
		// UnityEngine.Random.Range excludes the upper bound for ints, so the value is never
		// Int32.MaxValue.
		syncValue = UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue).ToString();
	}

	/// <summary>
	/// Matches on key alone and returns the first entry of any type, or null if none exists.
	/// </summary>
	public AdditionalMatch3Data GetMatch3Data(string key)
	{
		return additionalMatch3Levels.Find(x => x.key == key);
	}

	/// <summary>
	/// Unlike the key-only overload, this never returns null: a missing type and key pair is
	/// created at level 1 and stored.
	/// </summary>
	public AdditionalMatch3Data GetMatch3Data(string key, Match3Type type)
	{
		var res = additionalMatch3Levels.Find(x => x.key == key && x.type == type);
		if (res == null)
		{
			res = AddMatch3Data(key, type);
		}

		return res;
	}

	public AdditionalMatch3Data AddMatch3Data(string key, Match3Type type)
	{
		AdditionalMatch3Data match3 = new AdditionalMatch3Data { type = type, key = key, level = 1 };
		additionalMatch3Levels.Add(match3);
		return match3;
	}

	public override void Update()
	{
		BuildNumber = ResourceManager.GetGeneralSettings().GetBuildNumber();
		MinSupportedVersion = ResourceManager.GetGameSettings().minSupportedVersion;

		SaveTime = DateTimeUtils.GetCurrentTime();
		did = AppUtils.GetDeviceId();

		mk = LevelLoadController.LevelKey;

		// Only list entries whose type is in the dictionary are updated. Dictionary types absent
		// from the list are not added here.
		for (int indexCurrency = 0; indexCurrency < Currencys.Count; indexCurrency++)
		{

			CurrencyData currency = Currencys[indexCurrency];
			if (Currency.ContainsKey((int)currency.type))
			{
				int value = Currency[(int)currency.type];
				currency.value = value;
			}
		}

		Match3Settings match3Settings = ResourceManager.GetMatch3Settings();
		foreach (AdditionalMatch3Data match3 in match3Settings.match3List)
		{
			if (additionalMatch3Levels.Find(x => x.type == match3.type && x.key == match3.key) == null)
			{
				AdditionalMatch3Data new3 = new AdditionalMatch3Data { key = match3.key, type = match3.type, level = match3.level };
				additionalMatch3Levels.Add(new3);
			}
		}
	}

	public override void Apply()
	{
		base.Apply();
		int time = DateTimeUtils.GetCurrentTime();

		// A clock earlier than the last save time clears the infinite-lives window.
		if (time < SaveTime)
		{
			InfinityLivesFinishTime = 0;
			InfinityLivesStartTime = 0;
		}

		for (int indexCurrency = 0; indexCurrency < Currencys.Count; indexCurrency++)
		{
			// SetCurrency ignores types not already in the dictionary, so this relies on the
			// dictionary having been filled first.
			SetCurrency(Currencys[indexCurrency].value, Currencys[indexCurrency].type);
		}

		Match3Settings match3Settings = ResourceManager.GetMatch3Settings();
		foreach (AdditionalMatch3Data match3 in match3Settings.match3List)
		{
			if (additionalMatch3Levels.Find(x => x.type == match3.type && x.key == match3.key) == null)
			{
				AdditionalMatch3Data new3 = new AdditionalMatch3Data { key = match3.key, type = match3.type, level = match3.level };
				
				additionalMatch3Levels.Add(new3);
			}
		}

		gdpr = PrivacyPolicyUtils.IsPrivacyPolicyShown;
	}

	public int Materials
	{
		get { return GetCurrency(SoftCurrencyType.Materials); }
	}

	public int Stars
	{
		get { return GetCurrency(SoftCurrencyType.Stars); }
	}

	public int Coins
	{
		get { return GetCurrency(SoftCurrencyType.Coins); }
	}

	/// <summary>
	/// Reads the serialized list, so it can differ from Coins, which reads the live dictionary. It
	/// throws if the list has no Coins entry.
	/// </summary>
	public int SavedCoins { get { return GetRawCurrency(SoftCurrencyType.Coins); } }

	public int[] GetBoosters()
	{
		return Boosters;
	}

	public bool HasAnyBooster()
	{
		return Boosters.Any(x => x > 0);
	}

	public int GetBooster(BoosterType type)
	{
		return Boosters[(int)type];
	}

	public int AddBooster(BoosterType type, int value)
	{
		return Boosters[(int)type] += value;
	}

	public bool HasCurrency(SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		// Reads the backing field without lazy initialization, so it returns false before the
		// dictionary has been filled.
		return m_Currency.ContainsKey((int)type);
	}

	public int GetCurrency(SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		return Currency[(int)type];
	}

	int GetRawCurrency(SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		return Currencys.Find(x => x.type == type).value;
	}

	public void AddCurrency(int value, SoftCurrencyType type = SoftCurrencyType.Stars)
	{
        // Throws KeyNotFoundException for a type not in the dictionary.
        Currency[(int)type] += value;
	}

	public void SetCurrency(int value, SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		if (HasCurrency(type))
		{
			m_Currency[(int)type] = value;
		}
	}

	public void SetAndAddCurrency(int value, SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		SetHiddenCurrency(value, type);
	}

	public void SetHiddenCurrency(int value, SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		// An existing list entry wins over the passed value. With Coins at 300 in the list,
		// SetHiddenCurrency(50, Coins) sets the dictionary to 300. The passed value is used only
		// when a new list entry is created.
		var currencyData = Currencys.Find(x => x.type == type);
		if (currencyData == null)
		{
			currencyData = new CurrencyData { type = type, value = value };
			Currencys.Add(currencyData);
		}

		if (!HasCurrency(type))
		{
			m_Currency.Add((int)type, currencyData.value);
		}
		else
		{
			SetCurrency(currencyData.value, type);
		}
	}

	public void TryInitCurrency()
	{
		// Guards InitCurrency, which uses Dictionary.Add and would throw ArgumentException on a
		// key that is already present.
		if (m_Currency.Count == 0)
		{
			InitCurrency();
		}
	}

	/// <summary>
	/// With list entries Stars 5, Coins 300 and Materials 0 and settings listing only Stars and
	/// Coins, the dictionary gets Stars 5 and Coins 300. Materials stays in the list only. Any
	/// settings type still missing is then added at its start value, and the final loop adds any
	/// dictionary entry missing from the list.
	/// </summary>
	public void InitCurrency()
	{
		CurrencySettings currencySettings = ResourceManager.GetCurrencySettings();

		// Without currency settings nothing is filled, so the dictionary stays empty and the
		// Currency getter retries on the next read.
		if (currencySettings == null)
		{
			return;
		}

		if (Currencys.Count == 0)
		{
			foreach (CurrencySettings.CurrencySettingsItem curr in currencySettings.availableCurrency)
			{
				m_Currency.Add((int)curr.type, curr.startValue);
			}
		}
		else
		{
			foreach (CurrencyData curr in Currencys)
			{
				bool add = currencySettings.HasItem(curr.type);
				if (add)
				{
					m_Currency.Add((int)curr.type, curr.value);
				}
			}
		}


		foreach (CurrencySettings.CurrencySettingsItem curr in currencySettings.availableCurrency)
		{
			if (!m_Currency.ContainsKey((int)curr.type))
			{
				m_Currency.Add((int)curr.type, curr.startValue);
			}
		}

		foreach (var curr in m_Currency)
		{
			bool hasKey = Currencys.Find(x => (int)x.type == curr.Key) != null;

			if (!hasKey)
			{
				CurrencyData currencyDataVar = new CurrencyData { type = (SoftCurrencyType)curr.Key, value = curr.Value };
				Currencys.Add(currencyDataVar);
			}
		}
	}

	public List<CurrencyData> GetAllCurrency()
	{
		return Currencys;
	}

	[Serializable]
	public class CurrencyData
	{
		public SoftCurrencyType type;
		public int value;
	}

	#region ISerializationCallbackReceiver implementation

	/// <summary>
	/// Does nothing, so the serialized list is not refreshed at serialization time; only Update
	/// brings it up to date.
	/// </summary>
	public void OnBeforeSerialize()
	{
    }

	public void OnAfterDeserialize()
	{
		InitCurrency();
    }

	#endregion
}
