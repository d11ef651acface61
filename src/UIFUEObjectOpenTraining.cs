/*
 * Walks the player through opening the journal's training tab and starting the first training
 * item. OnOpen records the tutorial as seen under nameId. OnJournalAction sets stage 1, unlocks
 * the item and opens the journal with escape blocked, then waits for it to finish opening before
 * masking the training tab. OnTrainingAction sets stage 2 and opens the tab, and
 * OnTrainingItemAction closes both windows and plays the item. The later steps depend on item and
 * _journalWindow, which only OnJournalAction sets.
 */
using Assets.Scripts.Core;
using Training;
using UnityEngine;


public class UIFUEObjectOpenTraining : UIFUEObject
{
    public string nameId;
	
	private UIQuestJournalWindow _journalWindow;

	private Training.TrainingItem item;
		
	public FUEShowMaskAction tabFue;
	    
    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        base.OnOpen(fueWindow);

        if (!string.IsNullOrEmpty(nameId))
            StorageController.Instance.data.fueData.SaveFue(nameId);
    }

    public void OnJournalAction()
    {
    	SwitchStage(1);
    	
    	TrainingController.Instance.isAvailable = true;
    	
    	// This is always the first training item, and an empty list throws after the stage and
    	// availability flag are already set.
    	item = TrainingController.Instance.trainingItems[0];

    	TrainingController.Instance.UnlockTrainingItem(item.key);
		
    	_journalWindow = UIMainController.Instance.GetWindow<UIQuestJournalWindow>("Journal");
    	
		_journalWindow.PreventWindowEscape(true);

		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenJournal();


		// Deferred until the journal reports it is fully open, so the mask takes the tab's
		// position at that point.
		InvokeHelper.Invoke(OnJournalCompletelyOpen, new WaitUntil(_journalWindow.IsWindowCompletelyOpen));
    }
    
    public void OnJournalCompletelyOpen()
    {
    	var itemRect = _journalWindow._journalTrainingTab.transform as RectTransform;
		
		if (itemRect)
		{
			tabFue.root.position = itemRect.position;
			tabFue.root.pivot = itemRect.pivot;
			tabFue.data.pivot = itemRect.pivot;
			// The mask is 10% larger than the tab, so a 200x80 tab gets a 220x88 mask.
			tabFue.data.size = itemRect.sizeDelta * 1.1f;
		}
		
		tabFue.ShowMask();
    }
    
    public void OnTrainingAction()
    {
    	SwitchStage(2);

    	_journalWindow.OpenTrainingTab(true);
    }
    
    public void OnTrainingItemAction()
    {
    	//Journal Window
		_journalWindow.CloseWindow();
		
		InvokeHelper.Invoke(_journalWindow.OpenQuestTab, true, 0.12f);
		
		//FUE Window
		_fueWindow.CloseWindow();
		
		// Below full progress the regular action plays, and at full progress the cutscene plays.
		// For example, 3 of 5 plays the action and 5 of 5 plays the cutscene.
		var hasProgess = item.upgrade.upgrade.currentProgress < item.upgrade.upgrade.progress;
		
		if (hasProgess)
			item.PlayAction();
		else
			item.PlayCutSceneAction();

		TrainingController.Instance.isTrainingFUEWatched = true;
    }
}
