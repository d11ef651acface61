/*
 * Shows a pop-up in the game UI's quest notification area and finishes at once. Subclasses
 * override ShowNotification to supply an icon and localized text, and override TypeName to choose
 * which pooled notification template is used. The base version sends Name as plain text with no
 * sprite under the type "Quest".
 */
using System;
using Assets.Scripts.Cutscene;
using UnityEngine.Serialization;

namespace Assets.Scripts.Cutscene
{
    [NodeGroup("Other/Notifications")]
    public class AddNotificationNode : ActionNode
    {
        [FormerlySerializedAs("newQuestName")] 
        public string Name = String.Empty;

        public float duration = 1.0f;

        public AnimationType animationType;

        public UIQuestNotification questNotification
        {
            get
            {   
                return MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").questNotification;
            }
        }

        public override void Start()
        {
            base.Start();

            ShowNotification();
            Finish();
        }

        protected virtual void ShowNotification()
        {
            // animationType Right sets the right flag to true; Left sets it to false.
            questNotification.ShowNotification(TypeName(), null, Name, duration, animationType == AnimationType.Right);
        }

        public virtual string TypeName()
        {
            return "Quest";
        }

        public enum AnimationType
        {
             Left,
             Right
        }
    }
}
