/*
 * Three-step tutorial for a business upgrade. OnOpenJournal sets stage 1, opens the journal's
 * business tab with escape blocked and marks the upgrade tutorial as watched.
 * OnShowUpgradeProgress finds the slot named itemName and moves rootToFind over its play-upgrade
 * button before stage 2. OnPlayAction needs the item set there.
 */
using Business;
using UnityEngine;

public class UIFUEObjectUpgradeBusiness : UIFUEObject
{
    public string itemName;

    private BusinessItem item;

    private UISlot uiItem;

    private UIQuestJournalWindow _journalWindow;

    public Transform rootToFind;

    public void OnOpenJournal()
    {
        SwitchStage(1);

        _journalWindow = UIMainController.Instance.GetWindow<UIQuestJournalWindow>("Journal");
        _journalWindow.PreventWindowEscape(true);
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenJournal();

        _journalWindow.OpenBusinessTab(true);

        GameController.Instance.BuildManager.upgradeFUEWatched = true;
    }

    public void OnShowUpgradeProgress()
    {
        uiItem = BusinessStore.Instance.GetSlotByName(itemName);
        item = uiItem.item;

        rootToFind.position = uiItem.playUpgradeButton.transform.position;

        SwitchStage(2);
    }

    public void OnPlayAction()
    {
        _fueWindow.CloseWindow();

        item.IncreaseProgressByPlay();
    }
}
