/// <summary>
/// Game event arguments that carry a mail identifier as a settable string.
/// </summary>
public class MailEventArgs : GameEventArgs
{
    public string MailId { get; set; }
}
