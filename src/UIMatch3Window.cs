/*
 * Handles Escape on the match-3 screen. Nothing happens while showHint is false. In an unfinished
 * level that is still playing, it quits through the task logic once a move has been made, and
 * through GameController directly before that.
 */
using Match3Engine;
using Match3Engine.Core.EventSystem;

public class UIMatch3Window : UIBaseWindow
{
    public override void TryCloseWindowByEscapeButton()
    {
        if (!SessionAssistant.main.showHint)
        {
            return;
        }

        if (!SessionAssistant.logic.IsFinished && SessionAssistant.IsPlaying)
        {
            if (SessionAssistant.logic.IsFirstMoveMaked)
            {
                EventManager.Notify<IMatch3TaskLogic>(it => it.QuitLevel());
            }
            else
            {
                MonoSingleton<GameController>.Instance.QuitMatch3Level();
            }
        }
    }
}
