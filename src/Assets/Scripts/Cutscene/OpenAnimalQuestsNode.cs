/*
 * Opens the quest journal on its animal area tab and holds the cutscene on this node until the
 * journal window has completely closed.
 */
namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Journal")]
    public class OpenAnimalQuestsNode : ActionNode
    {
        private UIQuestJournalWindow window;

        public OpenAnimalQuestsNode()
        {
        }

        public override void Start()
        {
            base.Start();
            OpenJournalAnimalQuests();
        }

        public override void Update()
        {
            base.Update();
            // Update relies on the window stored by Start, so Start must run first.
            if (window.IsWindowCompletelyClosed())
            {
                Finish();
            }
        }

        private void OpenJournalAnimalQuests()
        {
            window = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
            window.OpenWindow();
            window.OpenAnimalAreaTab(true);
        }
    }
}
