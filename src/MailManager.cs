using System.Collections.Generic;

/// <summary>
/// Ids of the mails waiting for the player, oldest first; they are saved with the player's
/// progress. The mails themselves are read from ResourceManager.GetAllMails.
/// </summary>
public class MailManager : MonoSingleton<MailManager>
{
    public List<string> mails = new List<string>();

    /// <summary>
    /// Raised after a mail was added or removed, with its id.
    /// </summary>
    public event GameEventDelegate<MailEventArgs> MailsChanged;

    public void AddMail(string mailId)
    {
        mails.Add(mailId);
        RaiseMailsChanged(mailId);
    }

    /// <summary>
    /// Removes the oldest mail with this id.
    /// </summary>
    public void RemoveMail(string mailId)
    {
        if (mails.Remove(mailId))
        {
            RaiseMailsChanged(mailId);
        }
    }

    private void RaiseMailsChanged(string mailId)
    {
        if (MailsChanged != null)
        {
            MailsChanged(new MailEventArgs { MailId = mailId });
        }
    }
}
