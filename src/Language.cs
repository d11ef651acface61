using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localized texts by key and sheet. A sheet is the text asset Localization/CODE/SHEET: one entry a
/// line, the key, a tab, then the text, where "\n" stands for a line break. A key that no sheet
/// holds reads as the key itself.
/// </summary>
public static class Language
{
    public const string DefaultSheet = "Common";

    private const string LanguageKey = "PlayerPrefs.Language";
    private const string SheetsPath = "Localization/";

    /// <summary>
    /// The languages the player can pick, in menu order. The first is the default.
    /// </summary>
    public static readonly LanguageCode[] languageFilter = { LanguageCode.EN, LanguageCode.RU };

    public static event Action OnAbortSwitch;

    public static event Action OnSuccessSwitch;

    private static LanguageCode? s_Current;

    private static readonly Dictionary<string, Dictionary<string, string>> s_Sheets = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// The stored choice, or the first language of the filter when none was stored.
    /// </summary>
    public static LanguageCode CurrentLanguage()
    {
        if (!s_Current.HasValue)
        {
            LanguageCode stored;
            string saved = PlayerPrefs.GetString(LanguageKey, string.Empty);
            if (Enum.TryParse(saved, out stored) && Array.IndexOf(languageFilter, stored) >= 0)
            {
                s_Current = stored;
            }
            else
            {
                s_Current = languageFilter[0];
            }
        }
        return s_Current.Value;
    }

    public static string Get(string key, string sheet = DefaultSheet)
    {
        string text;
        if (!string.IsNullOrEmpty(key) && GetSheet(sheet).TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    public static bool Has(string key, string sheet = DefaultSheet)
    {
        return !string.IsNullOrEmpty(key) && GetSheet(sheet).ContainsKey(key);
    }

    /// <summary>
    /// Stores the choice and drops the loaded sheets, then raises OnSuccessSwitch. A language
    /// outside languageFilter raises OnAbortSwitch instead. Choosing the current language again
    /// reloads the sheets only with force.
    /// </summary>
    public static void SwitchLanguage(LanguageCode language, bool force)
    {
        if (Array.IndexOf(languageFilter, language) < 0)
        {
            EventHelper.SafeCall(OnAbortSwitch);
            return;
        }

        if (force || language != CurrentLanguage())
        {
            s_Current = language;
            PlayerPrefs.SetString(LanguageKey, language.ToString());
            PlayerPrefs.Save();
            s_Sheets.Clear();
        }

        EventHelper.SafeCall(OnSuccessSwitch);
    }

    /// <summary>
    /// Tells every active ILocalize component to refresh its texts.
    /// </summary>
    public static void OnLanguageSwitch()
    {
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            ILocalize localize = behaviour as ILocalize;
            if (localize != null)
            {
                localize.OnLanguageSwitch();
            }
        }
    }

    private static Dictionary<string, string> GetSheet(string sheet)
    {
        if (sheet == null)
        {
            sheet = DefaultSheet;
        }

        Dictionary<string, string> texts;
        if (!s_Sheets.TryGetValue(sheet, out texts))
        {
            texts = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>(SheetsPath + CurrentLanguage() + "/" + sheet);
            if (asset != null)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    int tab = line.IndexOf('\t');
                    if (tab <= 0)
                    {
                        continue;
                    }
                    texts[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
                }
            }
            s_Sheets[sheet] = texts;
        }
        return texts;
    }
}
