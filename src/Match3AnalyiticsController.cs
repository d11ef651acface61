/*
 * Collects analytics for one match-3 level attempt and sends them as a single shared
 * TrackLevelData. StartMatch3 records level metadata and tile probabilities, then reports the
 * level as loaded. During play, the booster, moves, bottle, noob-help and bomb callbacks add to
 * counters on this object. EndMatch3 works out the duration and copies every counter into
 * trackData through SetTrackData. It then reports completion and calls ResetValues. Init must run
 * first, because it caches the settings that booster pricing reads, seeds the counter dictionaries
 * and subscribes to soft reset and the event manager.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using CyleTra;
using DevToDev.Analytics;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using Match3Engine.Explosions;
using UnityEngine;

public class Match3AnalyiticsController : MonoSingleton<Match3AnalyiticsController>, IBottleHandler, IBoosterHandler, ILizzardRunAwayHandler, IMovesHandler, INoobHelpHandler, IBombDestroyHandler, IEventHandler
{
	/// <summary>
	/// One instance is reused for every report. SetTrackData assigns the dictionaries below to it
	/// by reference, so clearing them in ResetValues also empties what trackData holds.
	/// </summary>
	public TrackLevelData trackData = new TrackLevelData();

	public int bundleVersion;
	public int levelVersion;
	public int levelDate;
	public bool isABLevel;
	public string abGroupName;
	public int abGroupVariant;
	public Match3Type match3Type;
	public string match3Key;
	public int levelId;
	public int typeId;
	public int levelAttemptsCount;

	/// <summary>
	/// Booster counts are seeded with zero for four booster types. UseBooster and BuyBooster add
	/// any other type on first use.
	/// </summary>
	public Dictionary<BoosterType, int> boosterUsed = new Dictionary<BoosterType, int>();
	public Dictionary<BoosterType, int> boosterBought = new Dictionary<BoosterType, int>();
	/// <summary>
	/// Counts explosions by radius. Only keys 0 to 3 are seeded, and OnBomb reads the current value
	/// through the indexer.
	/// </summary>
	public Dictionary<int, int> bombs = new Dictionary<int, int>();
	public int stepPurchasesCount;
	public int lizzardPurchasesCount;
	public int totalMovesCount;
	public int spentMovesCount;
	public int addedMovesCount;
	public int coinsSpent;
	/// <summary>
	/// Adds up the coin value of boosters used, at single-unit prices. coinsSpent holds what was
	/// actually paid.
	/// </summary>
	public int coinsCouldSpend;
	public Dictionary<int, int> tilesRatio = new Dictionary<int, int>();
	public Dictionary<int, int> currencyReceived = new Dictionary<int, int>();
	public int noobHelpCount;
	public Boolean noobHelpUsed;
	public Boolean noobHelpBought;
	public Boolean isTutorial;
	/// <summary>
	/// Depositor status taken as the baseline for the newDepositor flag. It is set to true once a
	/// report has flagged the player as a new depositor.
	/// </summary>
	public Boolean depositorStateOnStart;
	public IAPHistory iapHistory;
	public BoostersSettings boosterSettings;
	public GameSettings gameSettings;

	public Int32 xBoosterCount;
	public Single xBoosterSpeed;
	public Single xBoosterFillAmount;

	public Int32 startTime;
	public Int32 endTime;
	public Int32 duration;
	public Boolean completed;
	public Int32 tournamentScores;
		
	public Match3AnalyiticsController()
	{
	}

	/// <summary>
	/// Settings are cached before the counters are seeded, because booster pricing reads
	/// boosterSettings. Soft reset and event subscriptions are released in OnDisable and OnDestroy.
	/// </summary>
	protected override void Init()
	{
		base.Init();
		iapHistory = StorageController.Instance.IAPHistory;
		boosterSettings = GameController.Instance.BoostersSettings;
		gameSettings = GameController.Instance.GameSettings;
		SetEmptyBoosters(boosterUsed);
		SetEmptyBoosters(boosterBought);
		SetEmptyTilesRatio(tilesRatio);
		SetEmptyCurrencies(currencyReceived);
		SetEmptyBombs(bombs);
		InitDepositors();
		GameController.Instance.OnSoftReset += SoftReset;

		EventManager.AddHandler(this);
	}

	protected void OnDisable()
	{
		if (GameController.HasInstance)
		{
			GameController.Instance.OnSoftReset -= SoftReset;
		}
	}

	protected override void OnDestroy()
	{
		EventManager.RemoveHandler(this);
		base.OnDestroy();
	}

	public void SetEmptyBoosters(Dictionary<BoosterType, int> boosters)
	{
		boosters.Clear();
		boosters.Add(BoosterType.TwoBombs, 0);
		boosters.Add(BoosterType.Lightning, 0);
		boosters.Add(BoosterType.DynamiteAndLightning, 0);
		boosters.Add(BoosterType.Hammer, 0);
	}

	public void SetEmptyTilesRatio(Dictionary<int, int> tilesRatio)
	{
		tilesRatio.Clear();
		tilesRatio.Add(0, 0);
		tilesRatio.Add(1, 0);
		tilesRatio.Add(2, 0);
		tilesRatio.Add(3, 0);
		tilesRatio.Add(4, 0);
		tilesRatio.Add(5, 0);
		tilesRatio.Add(10, 0);
	}

	public void SetEmptyBombs(Dictionary<int, int> bombs)
	{
		bombs.Clear();
		bombs.Add(0, 0);
		bombs.Add(1, 0);
		bombs.Add(2, 0);
		bombs.Add(3, 0);
	}

	/// <summary>
	/// Adds one zero entry for each currency the player's progress holds, with the key cast to int.
	/// It clears whatever dictionary it is given, which can be one that a caller handed to
	/// OnGetCurrency.
	/// </summary>
	public void SetEmptyCurrencies(Dictionary<int, int> currencies)
	{
		currencies.Clear();
		var userCurrency = StorageController.Instance.Progress.Currency.Keys;
		foreach (var type in userCurrency)
		{
			currencies.Add((int)type, 0);
		}
	}

	/// <summary>
	/// Reloads the purchase history first, so that the depositor baseline and the per-level resets
	/// apply to the current object.
	/// </summary>
	protected void SoftReset()
	{
		iapHistory = StorageController.Instance.IAPHistory;
		InitDepositors();
		ResetValues();
	}

	protected void InitDepositors()
	{
		depositorStateOnStart = iapHistory != null && iapHistory.IsDepositor();
	}

	/// <summary>
	/// Zeroes the per-level counters and the level counters kept on the purchase history.
	/// tilesRatio is cleared last, so it stays empty until StartMatch3 fills it again from the
	/// field data.
	/// </summary>
	public void ResetValues()
	{
		iapHistory = StorageController.Instance.IAPHistory;

		completed = false;
		tournamentScores = 0;
		stepPurchasesCount = 0;
		lizzardPurchasesCount = 0;
		totalMovesCount = 0;
		spentMovesCount = 0;
		addedMovesCount = 0;
		isTutorial = false;
		
		if (iapHistory != null)
		{
			iapHistory.Gross = 0;
			iapHistory.DepositsOnLvl = 0;
			iapHistory.DepositsBeforeLevel = 0;
		}

		SetEmptyBoosters(boosterUsed);
		SetEmptyBoosters(boosterBought);
		SetEmptyCurrencies(currencyReceived);
		SetEmptyTilesRatio(tilesRatio);
		SetEmptyBombs(bombs);
		coinsSpent = 0;
		coinsCouldSpend = 0;
		noobHelpCount = 0;
		noobHelpBought = false;
		noobHelpUsed = false;
		startTime = 0;
		endTime = 0;
		xBoosterCount = 0;
		xBoosterSpeed = 0;
		tilesRatio.Clear();
	}

	public void OnTutorialStarted()
	{
		isTutorial = true;
	}

	/// <summary>
	/// Counts boosters used and values them at the single price. For example, 2 hammers at a price
	/// of 50 add 100 to coinsCouldSpend.
	/// </summary>
	public void UseBooster(BoosterType boosterType, Int32 count)
	{
		if (boosterUsed.ContainsKey(boosterType))
		{
			boosterUsed[boosterType] = boosterUsed[boosterType] + count;
		}
		else
		{
			boosterUsed.Add(boosterType, count);
		}

		coinsCouldSpend = coinsCouldSpend + count * boosterSettings.GetBoosterPriceSingle(boosterType);
	}

	public void BuyBooster(BoosterType boosterType, Int32 count)
	{
		if (boosterBought.ContainsKey(boosterType))
		{
			boosterBought[boosterType] = boosterBought[boosterType] + count;
		}
		else
		{
			boosterBought.Add(boosterType, count);
		}

		coinsSpent = coinsSpent + count * boosterSettings.GetBoosterPriceSingle(boosterType);
	}

	/// <summary>
	/// Adds the deal's move count to addedMovesCount and its price to coinsSpent.
	/// </summary>
	public void BuyMovesDeal(Int32 price, Int32 count, Int32 product_action_id)
	{
		stepPurchasesCount++;
		addedMovesCount = addedMovesCount + count;
		coinsSpent = coinsSpent + price;
	}
	
	public void BuyLizzardDeal(Int32 price, Int32 count, Int32 product_action_id)
	{
		lizzardPurchasesCount++;
		addedMovesCount = addedMovesCount + count;
		coinsSpent = coinsSpent + price;
	}

	/// <summary>
	/// The type and count are not read. Any call counts one use and sets both the bought and used
	/// flags.
	/// </summary>
	public void NoobHelpBoosterUsed(BoosterType type, Int32 count)
	{
		noobHelpCount++;
		noobHelpBought = true;
		noobHelpUsed = true;
	}

	public void StartLevel(Int32 startMoves)
	{
		totalMovesCount = startMoves;
	}

	/// <summary>
	/// A decrease adds to the spent moves and an increase adds to the added moves. For example,
	/// going from 5 to 3 adds 2 spent, and going from 3 to 8 adds 5 added. Going from 0 to any
	/// value is not counted.
	/// </summary>
	public void MovesChanged(Int32 prevMoves, Int32 newMoves)
	{
		if (newMoves < prevMoves)
		{
			spentMovesCount = spentMovesCount + (prevMoves - newMoves);
		}

		if (newMoves > prevMoves && prevMoves != 0)
		{
			addedMovesCount = addedMovesCount + (newMoves - prevMoves);
		}
	}

	public void SetTournamentScores(Int32 scores)
	{
		tournamentScores = scores;
	}

	public void OnGetCurrency(Dictionary<int, int> currencyReceived)
	{
		// Keeps the caller's dictionary instance rather than a copy of it.
		this.currencyReceived = currencyReceived;
	}

	/// <summary>
	/// Builds a fresh dictionary keyed by reward type. A reward type that appears twice throws from
	/// Add.
	/// </summary>
	public void OnGetCurrency(List<Match3Level.LevelReward> rewards)
	{
		currencyReceived = new Dictionary<int, int>();
		for (Int32 i = 0; i < rewards.Count; i++)
		{
			Match3Level.LevelReward levelReward = rewards[i];
			currencyReceived.Add((Int32)levelReward.type, levelReward.count);
		}
	}

	/// <summary>
	/// Runs when a level loads. It captures version, date, A/B and level identity from
	/// LevelLoadController, then sends the load report using the same SetTrackData path as
	/// completion.
	/// </summary>
	public void StartMatch3()
	{
		startTime = DateTimeUtils.GetCurrentTime();
		duration = 0;
		totalMovesCount = SessionAssistant.MovesCount;
		bundleVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;
		levelVersion = LevelLoadController.currLevelBalance.levelVersion;
		levelDate = LevelLoadController.currLevelBalance.levelDate;
		typeId = LevelLoadController.CurrLevelBalanceGroup.typeId;

		isABLevel = false;
		abGroupName = String.Empty;
		abGroupVariant = 0;

		if (!String.IsNullOrEmpty(LevelLoadController.CurrentABGroupId) && LevelLoadController.CurrentABVariant != null)
		{
			isABLevel = true;
			abGroupName = LevelLoadController.CurrentABGroupId;
			abGroupVariant = LevelLoadController.CurrentABVariant.id;
		}

		match3Type = LevelLoadController.Match3Type;
		match3Key = LevelLoadController.LevelKey;
		// A non-zero override level takes the place of the current level number.
		levelId = LevelLoadController.CurrentOverrideLevel == 0 ? LevelLoadController.CurrentLevel : LevelLoadController.CurrentOverrideLevel;
		BraredexBackofficeAnalyticsController.Instance.SetLastLevel(match3Type, match3Key, levelId);
		Match3Level.Fruit[] fruitData = LevelLoadController.currFieldData.fruits;
		tilesRatio.Clear();
		// Only the first probability listed for each tile number is kept.
		for (Int32 i = 0; i < fruitData.Length; i++)
		{
			if (!tilesRatio.ContainsKey(fruitData[i].num))
			{
				tilesRatio.Add(fruitData[i].num, fruitData[i].probability);
			}
		}

		// This value is replaced with the bottle's maximum whenever OnChange fires.
		xBoosterSpeed = LevelLoadController.currLevelBalance.capacity;

		SetTrackData(false);

		AnalyticsController.Instance.TrackLevelLoaded(trackData);
	}

	/// <summary>
	/// Both times come from DateTimeUtils.GetCurrentTime, so the duration is in the units that
	/// method returns. The report is sent before ResetValues clears the shared counters.
	/// </summary>
	public void EndMatch3(Boolean completed, Boolean exit = false)
	{
		endTime = DateTimeUtils.GetCurrentTime();
        duration = endTime - startTime;
		levelAttemptsCount = GameController.Instance.GetMatch3Fails(match3Key, match3Type);
		SetTrackData(completed, exit);
		AnalyticsController.Instance.TrackLevelComplete(trackData);
		CyleTraController.Instance.TrackLevelCompleteEvents();

		ResetValues();
		// After a failure or an exit the A/B group name and variant are cleared, but isABLevel
		// stays until the next StartMatch3.
		if(!completed || exit)
		{
			abGroupName = String.Empty;
			abGroupVariant = 0;
		}
	}

	void SetTrackData(Boolean completed, Boolean exit = false)
	{
		this.completed = completed;
		trackData.bundleVersion = bundleVersion;
		trackData.levelVersion = levelVersion;
		trackData.levelDate = DateTimeUtils.ParseIntDate(levelDate);
		trackData.ABGroupName = abGroupName;
		trackData.isABLevel = isABLevel;
		trackData.type = match3Type;
		trackData.key = match3Key;
		trackData.levelId = levelId;
		trackData.typeId = typeId;
		trackData.isTutorial = isTutorial;
		trackData.levelAttemptsCount = levelAttemptsCount;

		// Goals and finish rate are filled only for collect levels. For other logic types,
		// trackData keeps the values from its previous use.
		LevelLogic levelLogic = SessionAssistant.logic;
		if (levelLogic is CollectLevelLogic)
		{
			var collectLevelLogic = levelLogic as CollectLevelLogic;
			var mainTaskList = collectLevelLogic.GetMainTaskList();
			trackData.goals = mainTaskList;
			trackData.finishRate = GetFinishRate(mainTaskList);
		}

		trackData.movesTotal = totalMovesCount;
		trackData.movesSpent = spentMovesCount;
		trackData.movesAdded = addedMovesCount;
		trackData.x_booster_count = xBoosterCount;
		trackData.x_booster_speed = xBoosterSpeed;
		trackData.x_booster_fill_count = xBoosterFillAmount;

		trackData.completed = completed;
		trackData.exit = exit;
		trackData.stepPurchases = stepPurchasesCount;
		trackData.lizzardPurchases = lizzardPurchasesCount;

		trackData.boosterUsed = boosterUsed;
		trackData.boosterBought = boosterBought;
		trackData.bombs = bombs;
		trackData.noobBoosterUsed = noobHelpUsed;
		trackData.noobBoosterBought = noobHelpBought;

		trackData.coinsSpent = coinsSpent;
		trackData.goldValue = coinsCouldSpend;
		trackData.currencyReceived = currencyReceived;
		// Depositor fields are written only when a purchase history exists.
		if (iapHistory != null)
		{
			trackData.newDepositor = !depositorStateOnStart && iapHistory.IsDepositor();
			trackData.isDepositor = iapHistory.IsDepositor();
			trackData.depositsCount = iapHistory.DepositsOnLvl + iapHistory.DepositsBeforeLevel;
			trackData.gross = iapHistory.Gross;
		}
		
		trackData.tilesRatio = tilesRatio;
		trackData.tournament_scores = this.tournamentScores;

		if (trackData.newDepositor)
		{
			depositorStateOnStart = true;
		}
	}

	/// <summary>
	/// Returns the average completion fraction over the tasks. For example, 5 of 10 and 3 of 3 give
	/// (0.5 + 1) / 2 = 0.75. With an empty list the float division 0/0 gives NaN.
	/// </summary>
	float GetFinishRate(List<CollectingTask> tasks)
	{
		float result = 0;
		for (Int32 i = 0; i < tasks.Count; i++)
		{
			CollectingTask task = tasks[i];
			result = result + (float)task.Collected / (float)task.Need;
		}

		return result / tasks.Count;
	}

	public void OnFill(EnergyBottle bottle)
	{
		xBoosterCount++;
	}

	/// <summary>
	/// Stores the bottle's maximum as the speed value and its current liquid as the fill amount.
	/// </summary>
	public void OnChange(EnergyBottle bottle)
	{
		xBoosterSpeed = bottle.MaxLiquid;
		xBoosterFillAmount = bottle.Liquid;
	}

	public void OnStartFilling(EnergyBottle bottle)
	{
	}

	public void OnFinishFilling(EnergyBottle bottle)
	{
	}

	/// <summary>
	/// A radius outside the seeded keys 0 to 3 throws KeyNotFoundException.
	/// </summary>
	public void OnBomb(Int32 radius, IExplosion explosion, Slot slot)
	{
		bombs[radius] = bombs[radius] + 1;
	}

	public void OnBomb(Int32 radius)
	{
	}
}
