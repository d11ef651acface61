/*
 * On open, moves the current stage's mask to the anchor position whose id sits at the same index
 * in anchorIds. Close hides the window and shows the "Chests" event popup.
 */
using UnityEngine;

public class UIFUEShowByAnchor : UIFUEObject
{
    public string[] anchorIds;

    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        base.OnOpen(fueWindow);

        var showMask = stages[currentStage].stageElements.GetComponent<FUEShowMaskAction>();
        // anchorIds needs an entry at the current stage index, or indexing throws.
        showMask.root.transform.position = UIMainController.Instance.anchorController.GetPosition(anchorIds[currentStage]);
    }

    public void Close()
    {
        if(!_fueWindow.IsWindowVisible())
            return;

        _fueWindow.CloseWindow();

        var eventManager = GameController.Instance.EventController;
        var chestEvent = eventManager.Events["Chests"];

        chestEvent.ShowPopup();
    }
}
