/*
 * Holds the cutscene either for Duration seconds of game time or, when WaitForAnyKey is set, until
 * the dialogue window's accept button is clicked.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    public class PauseNode : ActionNode
    {
        public float Duration;
        public bool WaitForAnyKey;

        private float _endTime;

        public PauseNode()
        {
        }

        public override void Start()
        {
            base.Start();
            if (WaitForAnyKey)
            {
                UICharacterDialogueWindow dialogWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
                dialogWindow.ShowAcceptButton(OnAcceptButtonClick);
            }
            else
            {
                _endTime = Time.time + Duration;
            }
        }

        public override void Update()
        {
            if (WaitForAnyKey)
            {
                return;
            }
            // The comparison is strict: started at time 10 with Duration 2, the node finishes on
            // the first Update after Time.time passes 12. Time.time is scaled time, so it follows
            // Time.timeScale.
            if (_endTime < Time.time)
            {  
                Finish();
            }
        }

        private void OnAcceptButtonClick()
        {
            Finish();
        }
    }
}
