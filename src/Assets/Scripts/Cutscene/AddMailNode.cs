/*
 * Adds the named mail through MailManager. Start finishes at once, and because Finish is
 * overridden to add the mail, that path adds it through Finish, while ForceFinish adds it
 * directly.
 */
using System;
using Assets.Scripts.Cutscene;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Mail")]
    public class AddMailNode : ActionNode
    {
        public string mailName = String.Empty;

        public override void Start()
        {
            base.Start();
            Finish();
        }

        public override void Finish()
        {
            base.Finish();
            AddMail();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            AddMail();
        }

        void AddMail()
        {
            MonoSingleton<MailManager>.Instance.AddMail ( mailName );
        }
    }
}
