/*
 * Data model for one quest building: a state machine plus three skin sets (one default skin,
 * progress skins and customization options), filled by ReadFromBuildingData.
 * GetCurrentBuildingSkin picks a skin from the state and CurrentSkin, and the linked
 * BuildingGameObject, when set, is told to show it with a transition type. A timed build moves
 * through StartTimedBuild and BuildTimerTimeout, then a click completes the parent quest.
 * Customization options can be bought with coins, granted free, or applied once purchased. The
 * skin lookups dereference both dictionaries, which ReadFromBuildingData creates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Quests;

public class Building
{
	public string buildingName;

	public BuildingGameObject Object;

	/// <summary>
	/// Customization options keyed by skin name; steps of final or unrecognised type end up here.
	/// </summary>
	public Dictionary<string, BuildingSkinOption> SkinOptions;
	/// <summary>
	/// Progress skins keyed by skin name.
	/// </summary>
	public Dictionary<string, BuildingSkinOption>  SkinProgress;


	public BuildingSkinOption DefaultSkin;

	/// <summary>
	/// Quest that started the timed build; clicks use it to open the speed-up popup or to complete
	/// it.
	/// </summary>
	public Quest Parent;

	private State _currentState;

	public enum State
	{
		Default,
		Progress,
		Building,
		WaitingForButton,
		Built,
		Customizeable
	}

	public State CurrentState { get { return _currentState; } }

	private string _currentSkin;

	/// <summary>
	/// Skin held before the most recent CurrentSkin assignment; ChangeToLastSkin restores it.
	/// </summary>
	protected string LastSkin { get; set; }

	public string CurrentSkin
	{
		get { return _currentSkin; }
        set
		{
			// Every assignment records the previous skin, even when the value is unchanged.
			LastSkin = _currentSkin;
			_currentSkin = value;
		}
	}

	public void SetInitialState(State state)
	{
		_currentState = state;
	}

	public void StepProgress(string name)
	{
		// An unknown name changes nothing. Built is set first because in that state
		// GetCurrentBuildingSkin reads SkinProgress, so the new progress skin is the one shown.
		if (SkinProgress.ContainsKey(name))
		{
			_currentState = State.Built;
			ChangeProgressSkin(name);
		}
	}

	public void StepCraftStage(string name)
	{
		ChangeCraftStage(name);
	}

	public void BuildTimerTimeout(bool timerSkipped = false)
	{
		// In WaitingForButton the shown skin comes from SkinProgress, else from SkinOptions, else
		// the default skin.
		_currentState = State.WaitingForButton;
		UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);

		if (Object != null)
		{
			Object.AimCamera();
		}
	}

	public void StartTimedBuild(Quest parent)
	{
		Parent = parent;
		_currentState = State.Building;
	}

	public void FinishTimedBuild()
	{
		
		// Ends as Customizeable if the current skin is a customization option, otherwise Built;
		// the visible skin is not refreshed here.
		if (SkinOptions.ContainsKey(CurrentSkin))
		{
			_currentState = State.Customizeable;
			
		}
		else
		{
			_currentState = State.Built;
		}
	}

	public void Build()
	{
	    _currentState = State.Built;
	}

	public void MakeCustomizeable()
	{
		_currentState = State.Customizeable;
	}

	public BuildingSkinOption GetDefaultCustomizeSkin()
	{
		// Throws if there are no customization options.
		return SkinOptions.First().Value;
	}

	public void SetInitialSkin(string skinName)
	{
		CurrentSkin = skinName;
	}

	public void ChangeProgressSkin(string skinName)
	{
		if (SkinProgress.ContainsKey(skinName))
		{
			CurrentSkin = skinName;
			UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);
		}
	}

	public void ChangeCraftStage(string stageName)
	{
		UpdateGameObjectCraftStage(stageName);
	}

	public void ChangeToLastSkin()
	{
		MakeCustomizeable();
		// The state becomes Customizeable even when LastSkin is not a customization option; in
		// that case the skin stays as it is.
		ChangeCustomizeSkin(LastSkin, BuildingTransitionType.None);
	}

	public void ChangeCustomizeSkin(string skinName, BuildingTransitionType transitionType = BuildingTransitionType.None)
	{
		if (SkinOptions.ContainsKey(skinName))
		{
			CurrentSkin = skinName;
			UpdateGameObjectCurrentSkin(transitionType);
		}
	}

	public BuildingSkinOption GetCurrentBuildingSkin()
	{
		// Example: in state Built with CurrentSkin "stage2" present only in SkinOptions, nothing
		// matches and DefaultSkin is returned.
		switch (CurrentState)
		{
			case State.Progress:
			case State.Built:
				if (SkinProgress.ContainsKey(CurrentSkin))
				{
					return SkinProgress[CurrentSkin];
				}
				break;
			case State.Customizeable:
				if (SkinOptions.ContainsKey(CurrentSkin))
				{
					return SkinOptions[CurrentSkin];
				}
				break;
			case State.Building:
			case State.WaitingForButton:
				if (SkinProgress.ContainsKey(CurrentSkin))
				{
					return SkinProgress[CurrentSkin];
				}
				if (SkinOptions.ContainsKey(CurrentSkin))
				{
					return SkinOptions[CurrentSkin];
				}
				break;
			case State.Default:
				break;
			default:
				break;
		}

		return DefaultSkin;
	}

	public void GetFreeCustomization(BuildingSkinOption skinOption)
	{
		if (!IsCustomizable())
		    return;
		    
	    // Records the product movement with analytics before marking the option purchased and
	    // applying it with the FreeCustomization transition.
	    MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(skinOption.BackofficeId, skinOption.Name, 4, 6, 1, 0, string.Empty, "Location", false, string.Empty);
	    skinOption.Purchased = true;
	    ChangeCustomizeSkin(skinOption.Name, BuildingTransitionType.FreeCustomization);
	}

	public bool BuyCustomiazation(BuildingSkinOption skinOption)
	{
	    if (!IsCustomizable())
	        return false;
	    // Coins are spent first; analytics and the Purchased flag follow only if spending
	    // succeeds. Unlike the free path, the skin is not applied here.
	    if (!MonoSingleton<GameController>.Instance.TrySpendCoins(skinOption.Price))
	        return false;
        
        MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(skinOption.BackofficeId,
            skinOption.Name, 4, 3, 1, skinOption.Price, string.Empty, "Location", false, string.Empty);
        // Tracking id is the building id and skin name joined by a dot, e.g. "barn.red".
        var trackCoinsData = new TrackCoinsData(skinOption.BuildingId + "." + skinOption.Name,"building");
        MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(skinOption.Price, trackCoinsData);
	    skinOption.Purchased = true;
	    return true;
	}

	public bool TryUpdateCustomization(BuildingSkinOption skinOption)
	{
		if (!IsCustomizable())
			return false;
		// Options not yet purchased are refused; purchased ones are applied with the FromCustomize
		// transition.
		if (!skinOption.Purchased)
			return false;
		ChangeCustomizeSkin(skinOption.Name, BuildingTransitionType.FromCustomize);
		return true;
	}

	public bool IsDefaultState()
	{
		return CurrentState == State.Default;
	}

	public bool IsBuilt()
	{
		// Customizeable also counts as built here, while IsBuilded is true only for Built.
		return CurrentState == State.Built || CurrentState == State.Customizeable;
	}

	public void SetGameObject(BuildingGameObject o)
	{
		Object = o;
		o.Parent = this;
		// Forces the newly attached object to show the skin chosen for the current state.
		ForceUpdateGameObjectCurrentSkin();
	}

	public bool IsCustomizable()
	{
		return CurrentState == State.Customizeable;
	}

	public bool IsBuilded()
	{
		return CurrentState == State.Built;
	}

	public bool InBuilding()
	{
		return CurrentState == State.Building || CurrentState == State.WaitingForButton;
	}

	public void StartBuildingCustomize()
	{
		if (IsCustomizable())
		{
			// Opens the customize window with an empty callback; in any other state nothing
			// happens.
			MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").OpenCustomizeBuildingWindow(this, x =>
			{
			}, false);
		}
	}

	public void OnBuildingClick()
	{

		// Building opens the speed-up popup for the parent quest and WaitingForButton completes
		// it; other states, or a missing parent, ignore the click.
		switch (CurrentState)
		{
		case State.Building:
				if (Parent != null)
				{
					UISpeedUpPopup processPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UISpeedUpPopup>("SpeedUpPopup");
					processPopup.OpenPopup(p =>
					{

					}, Parent);
				}
			break;

		case State.WaitingForButton:
				if (Parent != null)
				{
					Parent.Complete();
				}
			break;

		default:
			break;
		}
	}

	public void UpdateGameObjectCurrentSkin(
		BuildingTransitionType transitionType = BuildingTransitionType.None)
	{
		UpdateGameObjectSkin(GetCurrentBuildingSkin().Name, transitionType);
	}
	public void ForceUpdateGameObjectCurrentSkin(
		BuildingTransitionType transitionType = BuildingTransitionType.None)
	{
		ForceUpdateGameObjectSkin(GetCurrentBuildingSkin().Name, transitionType);
	}

	public void UpdateGameObjectSkin(string skinName, BuildingTransitionType transitionType = BuildingTransitionType.None)
	{
		// A missing object or empty skin name is ignored without error.
		if (Object != null && !string.IsNullOrEmpty(skinName))
		{
			Object.UpdateSkin(skinName, transitionType);
		}
	}
	public void ForceUpdateGameObjectSkin(string skinName, BuildingTransitionType transitionType = BuildingTransitionType.None)
	{
		if (Object != null && !string.IsNullOrEmpty(skinName))
		{
			Object.ForceUpdateSkin(skinName, transitionType);
		}
	}
	

	public void UpdateGameObjectCraftStage(string stageName)
	{
		if (Object != null && !string.IsNullOrEmpty(stageName))
		{
			Object.UpdateCraft(stageName);
		}
	}

	public bool ReadFromBuildingData(BuildingSettingsSpace.BuildingData data)
	{
		// Existing dictionaries are cleared, not replaced, so anything holding them sees the
		// reloaded contents.
		if (SkinOptions == null)
		{
			SkinOptions = new Dictionary<string, BuildingSkinOption>();
		}
		else
		{
			SkinOptions.Clear();
		}
		if (SkinProgress == null)
		{
			SkinProgress = new Dictionary<string, BuildingSkinOption>();
		}
		else
		{
			SkinProgress.Clear();
		}
        
		// Each step becomes a BuildingSkinOption with Purchased reset to false, and its step type
		// decides which set it joins. A duplicate name within one dictionary makes Add throw.
		for (int i = 0; i < data.steps.Count; i++)
		{
		    var s = data.steps[i];
            var step = new BuildingSkinOption();
			step.BuildingId = buildingName;
			step.Name = s.name;
			step.BackofficeId = s.backofficeId;
			step.Price = s.customizationData.price;
			step.UISprite = s.customizationData.sprite;
			step.Purchased = false;
			step.status = s.status;
			
			switch (s.stepType)
			{
				// A later default step replaces an earlier one.
				case BuildingSettingsSpace.BuildingData.StepData.StepType.@default:
					DefaultSkin = step;
					break;
			    
				case BuildingSettingsSpace.BuildingData.StepData.StepType.progress:
					SkinProgress.Add(step.Name, step);
					break;
                
                case BuildingSettingsSpace.BuildingData.StepData.StepType.final:
                default:
                    SkinOptions.Add(step.Name, step);
                    break;
			}
		}
		// DefaultSkin must have been set by this load or an earlier one; the object is shown the
		// default skin whatever the current state.
		UpdateGameObjectSkin(DefaultSkin.Name,BuildingTransitionType.None);

		// Always reports success.
		return true;
	}

	
	
	/// <summary>
	/// Outputs info about building transition. Works only if UnityEngine.Logger is enabled
	/// </summary>
	private void OnBuildingChange(State oldState, string oldSkin, State newState, string newSkin)
	{
		Debug.Log($"{oldState} {oldSkin} {newState} {newSkin}");
	}
}
