/*
 * Debug panel that changes game state through dropdowns, inputs and toggles. Start fills the
 * dropdowns from stored match3 progress, the soft currency enum, the "settings_test" asset bundle
 * and the inspector FUE list. The dropdown captions double as the current selection, so the action
 * methods read caption text back and parse it. OnEnable and OnDisable pair listener registration
 * for the three analytics log toggles.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Match3Engine;
using Assets.Scripts.Core;
using BackOfficeSDK;
using DevToDev;
using Tournaments.Network;

public class TestPopup : MonoBehaviour
{
    [Header("DropDowns")]
    public TMP_Text match3TypeText;
    public TestDropDown match3TypeDropDown;
    public TMP_Text match3KeyText;
    public TestDropDown match3KeyDropDown;
    public TMP_Text currencyText;
    public TestDropDown currencyDropDown;
    public TMP_Text savesText;
    public TestDropDown savesDropDown;
    public TMP_Text fueText;
    public TestDropDown fueDropDown;

    [Space(10)]
    public TestLoadSaveButton loadSaveButton;

    /// <summary>
    /// FUE dropdown options set in the inspector; the chosen text goes to LoadFUE unchanged.
    /// </summary>
    public List<string> sceneFUENames = new List<string>();

    public TMP_InputField match3LevelInput;
    public TMP_InputField currencyInput;
    public TMP_InputField coinsInput;
    public TMP_InputField maxZoomCameraInput;
    public TMP_InputField timeInput;

    public Toggle infiniteLives;

    public Toggle DevToDevLogsToggle;
    public Toggle DorneroLogsToggle;
    public Toggle BraredexLogsToggle;

    /// <summary>
    /// Assigned only in the bundle callback in Start; SetSaveButton searches it, and the save rows
    /// that call it are created in that same callback.
    /// </summary>
    private TextAsset[] textAssets;

    private void Start() {
        var additionals = MonoSingleton<StorageController>.Instance.Progress.additionalMatch3Levels;

        // Default and the empty key are always offered; the loop appends each distinct type and
        // key once. Types and keys are listed separately, so any pairing can be picked and
        // SetLevel must handle pairs with no stored entry.
        var typeOptions = new List<string> { nameof(Match3Type.Default) };
        var keyOptions = new List<string> { string.Empty };

        // Enum names are listed so SetCurrency can turn the chosen caption back into a value with
        // Enum.Parse.
        var currencyOptions = new List<string>(Enum.GetNames(typeof(SoftCurrencyType)));

        for (int a = 0; a < additionals.Count; a++) {
            var data = additionals[a];
            var type = data.type.ToString();
            var key = data.key;
            if (!typeOptions.Contains(type)) {
                typeOptions.Add(type);
            }
            if (!keyOptions.Contains(key)) {
                keyOptions.Add(key);
            }
        }
        match3TypeDropDown.SetOptions(typeOptions, match3TypeText);
        match3KeyDropDown.SetOptions(keyOptions, match3KeyText);
        currencyDropDown.SetOptions(currencyOptions, currencyText);

        List<string> savesOptions = new List<string>();

        // Runs once the bundle loads, possibly after Start returns; names are deduplicated, so of
        // assets sharing a name only the first can be picked.
        MonoSingleton<AssetBundlesLoader>.Instance.LoadAssetBundleWithCallback("settings_test", false, () => {
            textAssets = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<ObjectArraySO>("settings_test", "Saves" ).array.Cast<TextAsset>().ToArray();
            for (int a = 0; a < textAssets.Length; a++) {
                var data = textAssets[a];
                if (!savesOptions.Contains(data.name)) {
                    savesOptions.Add(data.name);
                }
            }
            savesDropDown.SetOptions(savesOptions, savesText, SetSaveButton);
        });

        fueDropDown.SetOptions(sceneFUENames, fueText);
        // Read only here; re-enabling the panel does not refresh it.
        infiniteLives.isOn = MonoSingleton<GameController>.Instance.IsInfiniteLives;
	}

	private void OnEnable()
	{
        // Toggles are synced before listeners are added, so these assignments do not call the
        // setters back.
        DevToDevLogsToggle.isOn = MonoSingleton<DevToDevAnalyticsSystem>.Instance.LogEnable;
        DorneroLogsToggle.isOn = MonoSingleton<DorberoBackOfficeController>.Instance.LogEnable;
        BraredexLogsToggle.isOn = MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.LogEnable;

        DevToDevLogsToggle.onValueChanged.AddListener(SetDevToDevLogs);
        DorneroLogsToggle.onValueChanged.AddListener(SetDorneroLogs);
        BraredexLogsToggle.onValueChanged.AddListener(SetBraredexLogs);
	}

    private void OnDisable()
    {
        // Removal here keeps each OnEnable from stacking another copy of the listeners.
        DevToDevLogsToggle.onValueChanged.RemoveListener(SetDevToDevLogs);
        DorneroLogsToggle.onValueChanged.RemoveListener(SetDorneroLogs);
        BraredexLogsToggle.onValueChanged.RemoveListener(SetBraredexLogs);
    }

    public void SetDevToDevLogs(bool isOn)
    {
        MonoSingleton<DevToDevAnalyticsSystem>.Instance.LogEnable = isOn;
    }

    public void SetDorneroLogs(bool isOn)
    {
        MonoSingleton<DorberoBackOfficeController>.Instance.LogEnable = isOn;
    }

    public void SetBraredexLogs(bool isOn)
    {
        MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.LogEnable = isOn;
    }

    /// <summary>
    /// Reads the toggle itself rather than taking the value, so it suits an argument-less event
    /// binding.
    /// </summary>
    public void OnInfiniteLivesToggleChanged() {
        var gc = MonoSingleton<GameController>.Instance;
        gc.IsInfiniteLives = infiniteLives.isOn;
    }

    public void UseInfinityLives() {
        int seconds = 0;
        // Empty or non-numeric text yields 0 seconds, as TryParse sets the out value to 0 on
        // failure.
        int.TryParse(timeInput.text, out seconds);
        var gameController = MonoSingleton<GameController>.Instance;
        gameController.UseInfinityLives(seconds);
    }

    public void SetLevel() {
        // A caption still showing these strings means nothing was chosen, since clicking a row
        // overwrites the caption.
        if (match3KeyText.text == "Match3Key" || match3TypeText.text == "Match3Type")
        {
            return;
        }

        int level = 0;
        int.TryParse(match3LevelInput.text, out level);
        // Captions come from Default or enum ToString, so they parse; other text would throw.
        var match3Type = (Match3Type) Enum.Parse(typeof(Match3Type), match3TypeText.text);
        var match3Key = match3KeyText.text;

        // E.g. Default with the empty key and no matching entry falls through to Match3Level; a
        // non-Default pair without an entry stores nothing, yet the level still starts below.
        var data = MonoSingleton<StorageController>.Instance.Progress.additionalMatch3Levels.Find(x => x.type == match3Type && x.key == match3Key);
        if (data != null)
        {
            data.level = level;
        }
        else if (match3Type == Match3Type.Default)
        {
            MonoSingleton<StorageController>.Instance.Progress.Match3Level = level;
        }

        match3LevelInput.text = string.Empty;

        // Settings are closed and the game window refreshed before the match3 start receives the
        // same type, key and level.
        var settingsWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UISettingsWindow>("Settings");
        settingsWindow.CloseWindow();
        var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        gameWindow.UpdateElements();
        gameWindow.OnStartMatch3ButtonClick(match3Type, match3Key, level);
        
        gameObject.SetActive(false);
    }

    public void SetCurrency() {

        if (currencyText.text == "CurrencyType")
        {
            return;
        }

        var type = (SoftCurrencyType) Enum.Parse(typeof(SoftCurrencyType), currencyText.text);
        int amount = 0;
        int.TryParse(currencyInput.text, out amount);

        var gameController = MonoSingleton<GameController>.Instance;
        gameController.SetCurrency(amount, type);
    }

    public void SetSaveButton()
    {
        // First asset named like the caption; with no match the load button keeps its previous
        // save.
        var save = textAssets.FirstOrDefault(x => x.name.Equals(savesText.text));
        if (save != null)
        {
            loadSaveButton.SetSave(save);
        }
    }

    public void SetSceneFUE() {
        var fue = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
        fue.LoadFUE(fueText.text);
        fue.OpenWindow();

        var settingsWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UISettingsWindow>("Settings");
        MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
        gameObject.SetActive(false);
    }

    public void ResetAllFUE() {
        MonoSingleton<StorageController>.Instance.data.fueData.ResetAllFue();
    }

    public void SetMaxCameraZoom() {
        // Only empty text is skipped; other non-numeric text makes float.Parse throw, and the
        // decimal separator follows the current culture.
        if(string.IsNullOrEmpty(maxZoomCameraInput.text))
        {
            return;
        }

        CameraController.Instance.maxOrthographicSize = float.Parse(maxZoomCameraInput.text);
        maxZoomCameraInput.text = string.Empty;
    }

    public void ClearKey()
    {
        GlobalStorageController.Instance.LocalStorage.ClearKeyChain();
    }

    public void TestTournaments()
    {
        GameServer.Instance.GetTournaments(x => {
            Debug.Log("TOURNAMENTS:");
            for(int a = 0; a < x.data.Length; a++)
            {
                var t = x.data[a];
                Debug.Log(JsonUtility.ToJson(t));

            }
        });
    }

    public void TestTournamentScore()
    {
        // Submits a fixed score of 10 and logs each returned entry.
        GameServer.Instance.AddTournamentScore(10, x => {
            for(int a = 0; a < x.data.Length; a++)
            {
                var t = x.data[a];
                Debug.Log("SCORE: " + JsonUtility.ToJson(t));

            }
        });
    }

    public void TestTournamentLeaderBoard()
    {
        GameServer.Instance.GetLeaderBoards(x => {
            Debug.Log("LEADERBOARD:");
            for(int a = 0; a < x.data.Length; a++)
            {
                var t = x.data[a];
                Debug.Log(JsonUtility.ToJson(t));

            }
        });
    }

    public void TestTournamentFinish()
    {
        var endedTournaments = new List<UserTournamentData>();
        GameServer.Instance.GetTournaments(x => {
            // Only an Ok response is processed; each tournament whose st is "end" gets its own
            // FinishTournament call.
            if(x.Status == GameServerResponseStatus.Ok)
            {

                for(int a = 0; a < x.data.Length; a++)
                {
                    var t = x.data[a];
                    if(t.st == "end")
                    {
                        GameServer.Instance.FinishTournament(t.id, y => {
                            Debug.Log("FINISHING: " + JsonUtility.ToJson(y));
                        });
                    }
                }
            }
        });
    }
}
