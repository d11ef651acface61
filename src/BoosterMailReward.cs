/*
 * Parses a mail reward element's booster and amount, then gives that many boosters through
 * GameController when the reward is received.
 */
using System;
using System.Xml;

/// <summary>
/// &lt;reward type="booster" booster="BoosterType name" amount="n"/&gt;: n boosters of that type.
/// </summary>
public class BoosterMailReward : MailRewardBase
{
    private BoosterType _booster;

    private int _amount;

    public override void ReceiveReward()
    {
        MonoSingleton<GameController>.Instance.AddBooster(_booster, _amount);
    }

    public override bool ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        BoosterType booster;
        int amount;
        // Booster names match ignoring case; an unparsable booster, or an amount that is missing,
        // not a number or not above 0, returns false and leaves the fields as they were.
        if (!Enum.TryParse(reader.GetAttribute("booster"), true, out booster) || !int.TryParse(reader.GetAttribute("amount"), out amount) || amount <= 0)
        {
            return false;
        }
        _booster = booster;
        _amount = amount;
        return true;
    }
}
