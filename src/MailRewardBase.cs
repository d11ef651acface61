using System.Xml;

/// <summary>
/// A reward attached to a mail, read from the mail's &lt;reward&gt; element.
/// </summary>
public abstract class MailRewardBase
{
    public abstract void ReceiveReward();

    /// <summary>
    /// Returns false when the element does not describe a valid reward, so the mail leaves it out.
    /// </summary>
    public abstract bool ReadXml(XmlReader reader);
}
