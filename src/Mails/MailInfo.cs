/*
 * Abstract mail data node with a key and a sender icon location. Subclasses supply the UI prefab
 * that UIMailPopup instantiates.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Mails
{
    public abstract class MailInfo : Node
    {
        public string key;

        public string senderIconPath;
        [AssetBundle("senderIconGUID")]
        public string senderIconBundle;

        public abstract UIMailObject GetPrefab();
    }
}
