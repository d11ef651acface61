/*
 * Opens the mail popup for the mail named by mailName, looked up in the resource manager's mail
 * list. Both Start and ForceFinish open it, so skipping still shows the mail.
 */
using Mails;
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Node.NodeGroupType.Mail))]
    public class ShowMailNode : ActionNode
    {
        public string mailName = string.Empty;

        private UIMailPopup mailPopup;

        public override void Start()
        {
            base.Start();
            ShowWindow();
            // The node finishes as soon as the popup is opened; it does not wait for the popup to
            // close.
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            ShowWindow();
        }

        private void ShowWindow()
        {
            UIMailPopup mail = MonoSingleton<UIMainController>.Instance.GetWindow<UIMailPopup>("MailPopup");
            // origin has to be set before OpenWindow, because UIMailPopup.OpenWindow instantiates
            // origin's prefab.
            mail.origin = ResourceManager.GetAllMails().GetMail(mailName);
            mail.OpenWindow();
        }
    }
}
