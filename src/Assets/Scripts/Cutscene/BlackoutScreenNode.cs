/*
 * Shows the game UI's blackout screen with an optional text key. The node keeps running until
 * Duration seconds plus the screen's animation time have passed, and Update compares the stored
 * end time with Time.time each frame.
 */
using System;
using System.ComponentModel;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class BlackoutScreenNode : ActionNode
    {
        [DefaultValue("")]
        public string TextKey;
        public int Duration;
        protected UIBlackoutScreen _blackoutScreen;
        protected float _endTime;

        public override void Start()
        {   
            base.Start();
            _endTime = Single.MaxValue;
            _blackoutScreen = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").blackoutScreen;
            // Duration 3 with animDuration 1, started at time 10, gives an end time of 14, so the
            // node finishes on the first frame after time 14.
            _endTime = UnityEngine.Time.time + Duration + _blackoutScreen.animDuration;
            _blackoutScreen.Show(TextKey);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            if(_endTime < UnityEngine.Time.time)
            {   
                Finish();
            }
        }
    }
}
