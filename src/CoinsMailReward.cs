/*
 * Parses a mail reward's coin amount from XML and grants it through the game controller.
 */
using System.Xml;

/// <summary>
/// &lt;reward type="coins" amount="n"/&gt;: n coins.
/// </summary>
public class CoinsMailReward : MailRewardBase
{
    public int Coins { get; private set; }

    public override void ReceiveReward()
    {
        MonoSingleton<GameController>.Instance.AddRewardCoins(Coins);
    }

    public override bool ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        int coins;
        // Missing, non-numeric, zero or negative amounts reject the reward, leaving Coins
        // unchanged.
        if (!int.TryParse(reader.GetAttribute("amount"), out coins) || coins <= 0)
        {
            return false;
        }
        Coins = coins;
        return true;
    }
}
