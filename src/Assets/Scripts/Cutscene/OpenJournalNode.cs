namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    public class OpenJournalNode : ActionNode
    {
        public bool openJournal;
        private UIQuestJournalWindow journalWindow;

        public OpenJournalNode()
        {
        }

        public override void Start()
        {
            base.Start();
            OpenJournal();
            // With openJournal false, the journal still opens but the node does not wait for it to
            // close.
            if (!openJournal)
            {
                Finish();
            }
        }

        public override void Update()
        {
            // If Start found no journal window, journalWindow is null here.
            if (journalWindow.IsWindowCompletelyClosed())
            {
                Finish();
            }
        }

        private void OpenJournal()
        {
            journalWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
            if (journalWindow != null)
            {
                UIGameWindow gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
                if (gameWindow != null)
                {
                    // The journal is opened through the game window, not on journalWindow
                    // directly, past the check that keeps the player out while a cutscene runs.
                    gameWindow.ForceOpenJournal();
                }
            }
        }
    }
}
