using System;
using System.Collections.Generic;

/// <summary>
/// Save section of the mails waiting for the player.
/// </summary>
[Serializable]
public class MailData : BaseData
{
    public List<string> mails = new List<string>();

    public override void Update()
    {
        mails = new List<string>(MonoSingleton<MailManager>.Instance.mails);
    }

    public override void Apply()
    {
        base.Apply();
        MonoSingleton<MailManager>.Instance.mails = new List<string>(mails);
    }
}
