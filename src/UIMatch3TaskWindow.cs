/*
 * Pre-level match-3 window. OpenWindow fills the title, task rows and booster states, may start
 * the booster-unlock tutorial, opens, and reports a level start to analytics. Booster clicks
 * toggle the selection of owned boosters or open a buy popup. An accepted buy of one of three
 * types purchases, records the new count and selects the booster, or opens the bank when the
 * purchase fails. CloseWindow clears selections and then either quits the level or restores the
 * HUD.
 */
using System.Collections.Generic;
using Match3Engine.Core.EventSystem;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIMatch3TaskWindow : UIBaseWindow
{
    public TMP_Text LevelNum;
    public RectTransform LevelTasksContainer;
    public GameObject LevelTaskTemplate;

    public List<UIBoosterElement> boosterElements;

	/// <summary>
	/// Set on every OpenWindow, and it picks CloseWindow's path.
	/// </summary>
	protected bool fromMatch3;

	[Header("Analytics")]
	[Constants("BuyIapSourceTypes")]
	public IntConstant buySourceTypeId;

	[Constants("BuyIapSources")]
	public IntConstant buySourceId;
	
	public void OpenWindow(bool fromMatch3 = false)
	{
		this.fromMatch3 = fromMatch3;

		var match3Type = Match3Engine.LevelLoadController.Match3Type;
		var levelKey = Match3Engine.LevelLoadController.LevelKey;

		int currentLvl = Match3Engine.LevelLoadController.CurrentLevel;
		int currentOverrideLvl = Match3Engine.LevelLoadController.CurrentOverrideLevel;

		int maxLvl = ResourceManager.GetGameSettings().GetMaxMatch3Level(match3Type, levelKey) - 1;

		// These types show one number, the override level when it is nonzero. For example, level
		// 12 with override 0 shows 12, and with override 40 shows 40.
		if (match3Type == Match3Engine.Match3Type.Match3 || match3Type == Match3Engine.Match3Type.Additional)
		{
			LevelNum.text = string.Format(Language.Get("TasksForLevelWindow.TitleFmt", "Common"), (currentOverrideLvl == 0)?currentLvl:currentOverrideLvl); 
		}
		else
		{
			// For other types, when the max minus one is positive the title shows a step. For
			// example, a max of 6 gives current level 2 against 5. Otherwise it uses the
			// single-number title.
			int levelNum = ResourceManager.GetGameSettings().GetMaxMatch3Level(Match3Engine.LevelLoadController.Match3Type, Match3Engine.LevelLoadController.LevelKey) - 1;
			LevelNum.text = levelNum <= 0 ? string.Format(Language.Get("TasksForLevelWindow.TitleFmt", "Common"), (currentOverrideLvl == 0) ? currentLvl : currentOverrideLvl) :
				string.Format(Language.Get("PopupTitle.LevelStep", "Match3"), currentLvl, levelNum);
		}

		SetTasks();
		UpdateBoosters();

		// Runs before base.OpenWindow, so any tutorial window it opens is opened ahead of this
		// window.
		CheckForFUE();

		base.OpenWindow();

		TrackLevelData trackLvlData = new TrackLevelData()
		{
			levelId = (currentOverrideLvl == 0) ? currentLvl : currentOverrideLvl,
			type = match3Type,
			key = levelKey
		};

		// AB data is attached only when the group id is non-empty and the variant is not null.
		if (!string.IsNullOrEmpty(Match3Engine.LevelLoadController.CurrentABGroupId) && Match3Engine.LevelLoadController.CurrentABVariant != null)
		{
			trackLvlData.isABLevel = true;
			trackLvlData.ABGroupName = Match3Engine.LevelLoadController.CurrentABGroupId;
			trackLvlData.ABVariant = Match3Engine.LevelLoadController.CurrentABVariant.id;
		}

		BraredexBackofficeAnalyticsController.Instance.ProgressStart(DataModel.RequestParameter.ProgressType.Level, trackLvlData);
	}

	void SetTasks()
	{
		// Clears the previous task rows. Unity's Destroy takes effect at frame end, so the old
		// rows are still children during this call.
		foreach (Transform child in LevelTasksContainer)
		{
			Destroy(child.gameObject);
		}

		var level = Match3Engine.LevelLoadController.CurrentLevel;

		// Uses CurrentLevel, not the override level. Each entry's Value pairs an icon key with its
		// data, and null tasks leave the container empty.
		var tasks = Match3Engine.LevelLoadController.GetLevelTasks(level);
		if (tasks != null)
		{
			foreach (var task in tasks)
			{
				var instance = Instantiate(LevelTaskTemplate, LevelTasksContainer, false);
				var item = instance.GetComponent<UICollectTaskInfo>();
				item.SetIcon(task.Value.Key);
				item.SetData(task.Value.Value);
			}
		}
	}

	public override void CloseWindow()
	{
		// When both the setting and fromMatch3 hold, closing quits the level and skips the HUD
		// restore.
		if (ResourceManager.GetGameSettings().useNextButtonInMatch3 && fromMatch3)
		{
			if (GameController.HasInstance)
			{
				GameController.Instance.ClearSelectedBoosters();
				GameController.Instance.QuitMatch3Level();
			}

			base.CloseWindow();
			return;
		}
		else
		{
		    if (GameController.HasInstance)
				GameController.Instance.ClearSelectedBoosters();
		}

		if (UIMainController.Instance.HasWindow("GameUI"))
		{
			UIGameWindow uiGameWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
			if (uiGameWindow != null) uiGameWindow.ShowHUD();
		}

		base.CloseWindow();
	}
	

	public void StartLevel()
	{
		// Without a SceneLoader this loads Match3Scene directly and leaves the window open.
		// Otherwise it closes through base.CloseWindow, bypassing this class's override, so
		// boosters stay selected and the HUD is not restored here.
		if (SceneLoader.Instance == null)
		{
			SceneManager.LoadScene("Match3Scene");
			return;
		}

		SceneLoader.Instance.TryStartMatch3(false);

		base.CloseWindow();
	}

	/// <summary>
	/// Holds, per booster type, the count read right after that type's latest purchase, overwritten
	/// on each buy.
	/// </summary>
	private Dictionary<BoosterType, int> boughtBoostersBeforeLvl = new Dictionary<BoosterType, int>();
	
	public void BuyBoostA()
	{
		OnBoosterButtonClick(BoosterType.TwoBombs);
	}

	public void BuyBoostB()
	{
		OnBoosterButtonClick(BoosterType.Lightning);
	}

	public void BuyBoostC()
	{
		OnBoosterButtonClick(BoosterType.DynamiteAndLightning);
	}

	/// <summary>
	/// Clicking on product icon.
	/// </summary>
	public void OnBoosterButtonClick(BoosterType type)
	{
		// Returns silently without a GameController or when the type is locked.
		if (!GameController.HasInstance)
			return;

		if (GameController.Instance.IsBoosterLocked(type))
			return;

		var boostersSettings = GameController.Instance.BoostersSettings;

		// check if zero boosters - load buy popup
		if (GameController.Instance.GetBoosterCount(type) == 0)
		{
			// With none owned the buy popup opens. Its result is handled in
			// ProcessBuyPopupCallback, which also refreshes the elements.
			var buyBoosterPopup = UIMainController.Instance.GetWindow<UIBuyBoosterWindow>("BuyBooster");
			buyBoosterPopup.SetData(type, boostersSettings.GetBoosterPrice(type))
				.OpenPopup((par) => { ProcessBuyPopupCallback(type, par); }, false);
		}
		else
		{
			// if non-zero - add \ remove from selection
			if (GameController.Instance.IsBoosterSelected(type))
			{
				// With one or more owned, the click toggles selection.
				GameController.Instance.DeselectBooster(type);
			}
			else
			{
				GameController.Instance.SelectBooster(type);
			}

			UpdateBoosters();
		}
	}

	private void ProcessBuyPopupCallback(BoosterType booster, PopupCallbackParameters par)
	{
		if (!GameController.HasInstance)
			return;

		// Only an accepted popup for one of the three listed types attempts a purchase. Any other
		// result just refreshes the boosters.
		if (par.CallbackType == PopupCallbackType.Accepted)
		{
			if (booster == BoosterType.TwoBombs || booster == BoosterType.Lightning || booster == BoosterType.DynamiteAndLightning)
			{
				// A failed purchase opens the bank popup instead.
				if (GameController.Instance.TryBuy3Boosters(booster, false, 3))
				{

					// Both branches store the count read after the purchase.
					if (!boughtBoostersBeforeLvl.ContainsKey(booster))
					{
						boughtBoostersBeforeLvl.Add(booster, GameController.Instance.GetBoosterCount(booster));
					}
					else
					{
						boughtBoostersBeforeLvl[booster] = GameController.Instance.GetBoosterCount(booster);
					}

					EventManager.Notify<IBoosterHandler>(x => x.BuyBooster(booster, 1));
					// The newly bought booster is selected automatically.
					GameController.Instance.SelectBooster(booster);
				}
				else
				{
					ShowBankPopup();
				}
			}			
		}

		UpdateBoosters();
	}

	private void ShowBankPopup()
	{
		var bankPopup = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
		// The bank popup's result is ignored here.
		bankPopup.OpenPopup(buySourceTypeId, buySourceId, x => { }, false);
	}

	private void UpdateBoosters()
	{
		//Update here if boosters have multiple states
		if (GameController.HasInstance)
		{
			// Each element re-reads its own state, and nothing refreshes without a GameController.
			foreach (var booster in boosterElements)
			{
				booster.UpdateElement();
			}
		}
	}

	private UIBoosterElement GetBoosterElementByType(BoosterType type)
	{
		// Linear search that returns the first element of that type, or null when none matches.
		foreach (var booster in boosterElements)
		{
			if (booster.boosterType == type)
			{
				return booster;
			}
		}
		return null;
	}

	private void CheckForFUE()
	{
		BoosterType boosterType;

		// Acts only when a booster newly unlocks at the current match-3 level.
		if (GameController.Instance.BoostersSettings.IsNewBoosterUnlocked(GameController.Instance.GetMatch3Level(), out boosterType))
		{
			var fueKey = GameController.Instance.FUE.GetUnlockBoosterFUEKey(boosterType);

			if (GameController.Instance.FUE.IsFUEScheduled(fueKey))
			{
				// The scheduled key is cleared before checking whether the window has it, so a key
				// the window lacks is dropped without showing.
				GameController.Instance.FUE.ClearScheduledFUE(fueKey);

				var fueWindow = UIMainController.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
				
				if (fueWindow && fueWindow.HasFUE(fueKey))
				{
					// The window is opened before the tutorial is loaded into it.
					fueWindow.OpenWindow(); 
					fueWindow.LoadFUE(fueKey);
				}
			}
		}
	}
}
