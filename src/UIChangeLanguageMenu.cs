/*
 * Builds one clone of the template button for each entry in Language.languageFilter, labels it and
 * sets its icon, and switches language when it is clicked. The menu keeps the index of the
 * previous choice so that an aborted switch can re-check the old toggle. Language's abort and
 * success events are handled only while the menu is enabled. On success the menu calls
 * Language.OnLanguageSwitch and then hides itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChangeLanguageMenu : MonoBehaviour
{
    public UILanguageButton languageBtnTmplate;
    private int lastIndex;
    private int currentIndex;
    public LanguageIconSettings settings;
    private readonly Dictionary<int, UILanguageButton> languageButtons = new Dictionary<int, UILanguageButton>();

    private void Start()
    {
        CreateButtons();
    }

    void CreateButtons()
    {
        var index = 0;

        foreach (var language in Language.languageFilter)
        {
            var languageStr = language.ToString();

            var button = this.InstantiateClone(languageBtnTmplate, Sibling.SetAsLastSibling);

            if (languageStr.Contains("_"))
                button.text.text = languageStr.Replace("_", " ");
            else
                button.text.text = languageStr;

            // settings.icons needs an entry for every filtered language code, since the found
            // entry's icon is read directly.
            button.icon.sprite = settings.icons.Find(x => x.code == language).icon;

            // The index is copied into a local so each lambda captures its own value rather than
            // the counter shared across iterations.
            var i = index;

            button.button.onClick.AddListener(() => SwitchLanguage(i));

            if (language == Language.CurrentLanguage())
                button.toggle.isOn = true;

            index++;

            languageButtons.Add(i, button);
        }

        // The template is hidden after cloning, so it serves only as a prototype and never appears
        // as an extra entry.
        languageBtnTmplate.gameObject.SetActive(false);
    }

    public void SwitchLanguage(int languageIndex)
    {
        // Both indices start at 0, so an abort before any earlier click re-checks the first
        // button's toggle.
        lastIndex = currentIndex;
        currentIndex = languageIndex;
        Language.SwitchLanguage(Language.languageFilter[currentIndex], false);
    }
        
    protected void OnAbortSwitchLanguage()
    {
        // Re-selects the button that was active before the rejected switch.
        languageButtons[lastIndex].toggle.isOn = true;
    }

    protected void OnSuccessSwitchLanguage()
    {
        Language.OnLanguageSwitch();
        CloseWindow();
    }

    public void CloseWindow()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        Language.OnAbortSwitch += OnAbortSwitchLanguage;
        Language.OnSuccessSwitch += OnSuccessSwitchLanguage;
    }

    private void OnDisable()
    {
        gameObject.SetActive(false);
        Language.OnAbortSwitch -= OnAbortSwitchLanguage;
        Language.OnSuccessSwitch -= OnSuccessSwitchLanguage;
    }
}
