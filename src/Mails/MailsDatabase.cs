using System.Collections.Generic;
using UnityEngine;

namespace Mails
{
    /// <summary>
    /// Every mail the game can send, found by key.
    /// </summary>
    public class MailsDatabase : ScriptableObject
    {
        public List<MailInfo> mails = new List<MailInfo>();

        /// <summary>
        /// Null when no mail has the key.
        /// </summary>
        public MailInfo GetMail(string key)
        {
            return mails.Find(x => x != null && x.key == key);
        }
    }
}
