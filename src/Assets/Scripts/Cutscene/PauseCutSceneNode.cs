/*
 * Sets the dialogue window's cutscene pause flag to isPaused and finishes at once.
 */
namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("CutScene")]
    public class PauseCutSceneNode : ActionNode
    {
        public bool isPaused;

        public PauseCutSceneNode() { }


        public override void Start()
        {
            base.Start();

            UICharacterDialogueWindow dialogWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");

            dialogWindow.PauseCutScene(isPaused);
            Finish();
        }
        /// <summary>
        /// A forced finish applies the same flag before completing, so skipping past this node
        /// still leaves the cutscene paused or resumed as configured.
        /// </summary>
        public override void ForceFinish()
        {
            UICharacterDialogueWindow dialogWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");

            dialogWindow.PauseCutScene(isPaused);
            base.ForceFinish();
        }

    }
}
