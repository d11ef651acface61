/*
 * Opens the quest journal on its quest tab and holds the cutscene on this node until the journal
 * window has fully closed, polled on each Update.
 */
namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Journal")]
    public class OpenQuestsNode : ActionNode
    {
        private UIQuestJournalWindow window;

        public OpenQuestsNode()
        {
        }

        public override void Start()
        {
            base.Start();
            OpenJournalQuests();
        }

        public override void Update()
        {
            base.Update();
            if (window.IsWindowCompletelyClosed())
            {
                Finish();
            }
        }

        /// <summary>
        /// Stores the window fetched by name so that Update polls this same instance.
        /// </summary>
        private void OpenJournalQuests()
        {
            window = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
            window.OpenWindow();
            window.OpenQuestTab(true);
        }
    }
}
