/*
 * Holds tunable game configuration as a ScriptableObject asset: the heart economy, first-use
 * tutorial triggers, sharing switches, fail deals and speed-up price tiers. Most values are plain
 * serialized fields read elsewhere. The few methods answer lookups against the arrays and lists,
 * and AddMaxMatch3Level appends to maxMatch3Levels at runtime so later GetMaxMatch3Level calls can
 * find the new entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Match3Engine;

public class GameSettings : ScriptableObject
{
	/// <summary>
	/// Server test mode overrides everything. After that, a Production environment forces false,
	/// and only outside production does the serialized testFunctionality flag decide.
	/// </summary>
	public bool IsTest
	{
		get
		{
			if (ResourceManager.GetGeneralSettings().serverTestMode)
				return true;
			if (ResourceManager.GetGeneralSettings().environment == GeneralSettings.Environment.Production)
				return false;
			return testFunctionality;
		}
	}

	public int maxHearts;
	public int oneHeartPrice;
	public int heartRecoveryTime;
	public int facebook_login_reward_coins;
	public int facebook_reminder_min_level;
	public int levels_between_facebook_reminder;
	public int max_display_attempts_facebook_reminder;
	public string maxQuest;
	public List<AdditionalMatch3Data> maxMatch3Levels;
	public string fueRecustomizationName;
	public int fueRecustomizationMatch3Level;
	public string fueRecustomizationBuildingName;
	public string fueHistoryPhotosName;
	public int fueHistoryPhotosMatch3Level;
	public SFUEMatch3Arrow match3DefaultArrow;
	public SFUEMatch3Arrow match3AdditionalArrow;

	[Serializable] public struct SFUEMatch3Arrow
	{
		public bool enable;
		public int maxLevel;
	}

	public InviteFriendsInfo inviteFriendsSettings;

	[Serializable] public struct InviteFriendsInfo
	{
		public bool enableInviteFriends;
	}
	
	public SharingInfo sharingSettings;
	
	[Serializable] public struct SharingInfo
	{
		public bool enableShare;
		public bool enableFBShare;
		public bool enableMatch3Share;
		public bool enableZooShare;
		public bool enableNativeShare;
		public bool enableNativeShareSettingsWindow;
	}
	
	public int[] rewardDays;

	[Serializable]
	public struct DealForFail
	{
		public int PackageIndex;
		public int BombsCount;
		public int DynamiteCount;
		public int WarheadsCount;
		public int LightningCount;
		public int HammerCount;
		public int price;
		public float time;
		public int moves;
	}

	public DealForFail[] failDeals;
	public DealForFail[] lostLizardDeals;
	
	[Serializable]
	public struct SpeedUpPrice
	{
		public int timeLeft;
		public int priceValue;
	}

	public SpeedUpPrice[] speedUpPrices;

	public bool ScreenNeverSleep;
	[SerializeField]
	private bool testFunctionality;
	public bool useNextButtonInMatch3;
	public int minSupportedVersion;
	public bool googlePlayButton;
	public bool skipEndButton = true;

	/// <summary>
	/// Returns the level of the first entry that matches both type and key, so an entry with the
	/// same pair added later by AddMaxMatch3Level is hidden behind the earlier one. With no match
	/// it returns 0 and logs an error, but only in debug mode.
	/// </summary>
	public int GetMaxMatch3Level(Match3Type type = Match3Type.Default, string key = "")
	{
		AdditionalMatch3Data ret = maxMatch3Levels.Find(x => x.type == type && x.key == key);
		if (ret != null)
			return ret.level;

		if (ResourceManager.GetGeneralSettings().DebugMode)
			Debug.LogError("Not Found max Match3 level");
		return 0;
	}
	
	public void AddMaxMatch3Level(Match3Type type, string key, int maxLevel)
	{
		AdditionalMatch3Data amm = new AdditionalMatch3Data();
		amm.key = key;
		amm.type = type;
		amm.level = maxLevel;
		maxMatch3Levels.Add(amm);
	}

	/// <summary>
	/// Scans the tiers in array order and returns the first one whose timeLeft is at or below the
	/// given time, so the array must run from largest threshold to smallest. For example, with
	/// tiers {3600:50, 600:20} and 900 left, the first tier is skipped and 20 is returned. Below
	/// every threshold the price is 0.
	/// </summary>
	public int GetSpeedUpPrice(int timeLeft)
	{
		for (int i = 0; i < speedUpPrices.Length; i++)
			if (timeLeft >= speedUpPrices[i].timeLeft)
				return speedUpPrices[i].priceValue;
		return 0;
	}
}
