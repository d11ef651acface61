/*
 * Shows the journal window with five toggle tabs: quests, training, animal areas, business and
 * shop. CreateWindow initialises the child journals and containers and then sets init. OpenWindow
 * refreshes quests, shop, training and helper conditions, sets which tabs are interactable from
 * controller availability, and then reselects the tab stored in the static lastTab. Each Open*Tab
 * handler first pushes its value into its toggle and returns if that changed the toggle. Only when
 * the toggle already agrees does it apply the change, guarded by its own bool.
 */
using System.Collections.Generic;
using Assets.Scripts.Quests;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Shop;
using Training;

public class UIQuestJournalWindow : UIBaseJournalWindow, ILocalize {
    public enum Tabs {
        Quest,
        Training,
        AnimalArea,
        Business,
        Shop
    }

    public UIQuestAnimalJournal animalJournal;
    
    public UIAnimalAreaContainer animalAreaContainer;
    public UIShopTypeContainer shopTypeContainer;
    public UITraingTypeContainer trainingTypeContainer;
    public UITrainingItemContainer trainingContainer;
    
    public Toggle _journalQuestsTab;
    public Toggle _journalShopTab;
    public Toggle _journalAnimalAreaTab;
    public Toggle _journalBusinessTab;
    public Toggle _journalTrainingTab;
    
    [SerializeField] private GameObject _journal;
    [SerializeField] private GameObject _areas;
    [SerializeField] private GameObject _business;
    [SerializeField] private GameObject _shop;
    [SerializeField] private GameObject _training;

    /// <summary>
    /// OpenWindow refreshes these with UpdateConditions; UpdateHelper runs when the quest or
    /// animal-area tab is restored.
    /// </summary>
    [SerializeField] private List<UIBaseJournalHelper> _questsHelpers = new List<UIBaseJournalHelper>();

    /// <summary>
    /// These record each tab's applied state apart from its toggle, so a repeated call with the
    /// same value does nothing. Quests start on, matching lastTab's default.
    /// </summary>
    private bool _journalToggleIsOn = true;
    private bool _areasToggleIsOn = false;
    private bool _businessToggleIsOn = false;
    private bool _shopToggleIsOn = false;
    private bool _trainingToggleIsOn = false;
    /// <summary>
    /// OnLanguageSwitch does nothing until CreateWindow has finished and set this.
    /// </summary>
    protected bool init;
    /// <summary>
    /// Because it is static, the value outlives the window and is shared by every instance. Each
    /// Open*Tab sets it whenever it applies a change, including when closing a tab, so the tab
    /// handled last wins.
    /// </summary>
    public static Tabs lastTab = Tabs.Quest;

    private static int _prevQuestsDifference;

    /// <summary>
    /// Each child UIQuestJournal is initialised with this window before the area, shop and training
    /// containers. init is set last so that language switches act only after all of these exist.
    /// </summary>
    protected override void CreateWindow() {
        base.CreateWindow();
        var journals = GetComponentsInChildren<UIQuestJournal>();
        foreach (var journal in journals) {
            journal.Init(this);
        }

        animalAreaContainer.Init();
        shopTypeContainer.Init();
        trainingContainer.Init();
        init = true;
    }

    /// <summary>
    /// Content is refreshed before OpenLastTab so the restored tab shows current data. The shop and
    /// training tabs change interactable only when their controller is on; otherwise they keep
    /// their previous value.
    /// </summary>
    public override void OpenWindow() {
        base.OpenWindow();
        UnlockInput();
        UpdateQuests();
        UpdateShop();
        UpdateTraining();
        for (int i = 0; i < _questsHelpers.Count; i++) {
            _questsHelpers[i].UpdateConditions();
        }

        _journalBusinessTab.interactable = GameController.Instance.BuildManager.available;
        if (ShopController.Instance.isOn) {
            _journalShopTab.interactable = ShopController.Instance.isAvailable;
        }

        if (TrainingController.Instance.isOn) {
            _journalTrainingTab.interactable = TrainingController.Instance.isAvailable;
        }

        OpenLastTab();
    }

    /// <summary>
    /// The HUD of the GameUI window is shown again, but only if that window exists.
    /// </summary>
    public override void CloseWindow() {
        base.CloseWindow();
        if (UIMainController.Instance.HasWindow("GameUI")) {
            UIGameWindow uiGame = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
            if (uiGame != null) uiGame.ShowHUD();
        }
    }

    public void OpenQuestTab(bool open) {
        // Setting isOn on a Unity Toggle raises onValueChanged. When this handler is bound to that
        // event, the nested call does the work with the toggle already matching, and this outer
        // call returns.
        if (SwitchToggle(_journalQuestsTab, open)) return;

        if (_journalToggleIsOn != open) {
            _journalToggleIsOn = open;
            lastTab = Tabs.Quest;
            questJournal.SetActive(open);
            questJournal.UpdateQuests();
            _journal.SetActive(open);
        }
    }

    /// <summary>
    /// Both this tab and the quest tab drive _journal, so its visibility follows whichever of the
    /// two handlers ran last.
    /// </summary>
    public void OpenAnimalAreaTab(bool open) {
        if (SwitchToggle(_journalAnimalAreaTab, open)) return;

        if (_areasToggleIsOn != open) {
            _areasToggleIsOn = open;
            lastTab = Tabs.AnimalArea;
            animalAreaContainer.UpdateContainer();
            animalJournal.SetActive(open);
            animalJournal.UpdateQuests();
            _journal.SetActive(open);
            _areas.SetActive(open);
        }
    }
    
    public void OpenBusinessTab(bool open) {
        if (SwitchToggle(_journalBusinessTab, open)) return;

        if (_businessToggleIsOn != open) {
            _businessToggleIsOn = open;
            lastTab = Tabs.Business;
            _business.SetActive(open);
        }
    }

    public void OpenShopTab(bool open) {
        if (SwitchToggle(_journalShopTab, open)) return;
        
        if (_shopToggleIsOn != open) {
            _shopToggleIsOn = open;
            lastTab = Tabs.Shop;
            // The shop contents are refreshed only when the tab opens, not when it closes.
            if (open) UpdateShop();
            _shop.SetActive(open);
        }
    }

    public void OpenTrainingTab(bool open) {
        if (SwitchToggle(_journalTrainingTab, open)) return;

        if (_trainingToggleIsOn != open) {
            _trainingToggleIsOn = open;
            lastTab = Tabs.Training;
            _training.SetActive(open);
        }
    }

    /// <summary>
    /// Restores the stored tab by turning the quest toggle off and the target toggle on, which runs
    /// the tab handlers through their toggle events. The area, shop and training cases first
    /// rebuild their container's canvas. The Quest case leaves the toggles as they are and only
    /// refreshes the helpers.
    /// </summary>
    public void OpenLastTab() {
        switch (lastTab) {
            case Tabs.Business:
                _journalQuestsTab.isOn = false;
                _journalBusinessTab.isOn = true;
                break;
            case Tabs.AnimalArea:
                animalAreaContainer.RebuildCanvas();
                _journalQuestsTab.isOn = false;
                _journalAnimalAreaTab.isOn = true;
                for (int i = 0; i < _questsHelpers.Count; i++) {
                    _questsHelpers[i].UpdateHelper();
                }

                break;
            case Tabs.Shop:
                shopTypeContainer.RebuildCanvas();
                _journalQuestsTab.isOn = false;
                _journalShopTab.isOn = true;
                break;
            case Tabs.Training:
                trainingContainer.RebuildCanvas();
                _journalQuestsTab.isOn = false;
                _journalTrainingTab.isOn = true;
                break;
            default:
                for (int i = 0; i < _questsHelpers.Count; i++) {
                    _questsHelpers[i].UpdateHelper();
                }

                break;
        }
    }

    /// <summary>
    /// tab must be a Tabs value from 0 (Quest) to 4 (Shop). The cast checks no range, and any other
    /// number falls to the default case in OpenLastTab.
    /// </summary>
    public void SetLastTab(int tab) {
        lastTab = (Tabs) tab;
    }

    public RectTransform JournalBusinessTab() {
        return _journalBusinessTab.GetComponent<RectTransform>();
    }

    /// <summary>
    /// When any tab other than Quest was last, the animal journal is refreshed if an area is
    /// selected. If that area has no available quests left, the selection is cleared and the
    /// container and journal are rebuilt. With no area selected, nothing is refreshed.
    /// </summary>
    private void UpdateQuests() {
        if (lastTab == Tabs.Quest) {
            questJournal.UpdateQuests();
        }
        else {
            if (!string.IsNullOrEmpty(animalAreaContainer.currentKey)) {
                animalJournal.UpdateQuests();
                var pack = QuestSystem.Instance.GetAnimalAreaPack(animalAreaContainer.currentKey);
                if (pack.GetAvailableQuestsCount() == 0) {
                    animalAreaContainer.currentKey = null;
                    animalAreaContainer.ClearContainer();
                    animalAreaContainer.UpdateContainer();
                    animalJournal.UpdateQuests();
                }
            }
        }
    }

    public void UpdateShop() {
        ShopController.Instance.CheckShopItemsConditions();
        shopTypeContainer.UpdateContainer();
    }

    private void UpdateAnimalArea() {
        animalAreaContainer.UpdateContainer();
    }
    
    public void UpdateTraining() {
        TrainingController.Instance.CheckItemsConditions();
        trainingContainer.UpdateContainer();
    }

    /// <summary>
    /// On a language change only the animal-area tab is refreshed, and only once CreateWindow has
    /// run.
    /// </summary>
    public void OnLanguageSwitch() {
        if (init)
            switch (lastTab) {
                case Tabs.AnimalArea:
                    UpdateAnimalArea();
                    break;
            }
    }

    #region Static

    /// <summary>
    /// Returns true when it had to change the toggle, which tells the caller that the work happens
    /// in the event that change raised.
    /// </summary>
    private static bool SwitchToggle(Toggle toggle, bool value) {
        if (toggle.isOn != value) {
            toggle.isOn = value;
            return true;
        }

        return false;
    }

    #endregion
}
