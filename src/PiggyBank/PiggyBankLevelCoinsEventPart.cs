using System;
using System.Collections.Generic;
using Match3Level;

namespace PiggyBank
{
    /// <summary>
    /// Fills the piggy bank while levels are played: the coins a won level pays, once the moves
    /// left are converted, go into the bank's balance as well (up to its cap).
    /// </summary>
    [Serializable]
    public class PiggyBankLevelCoinsEventPart : Match3TaskLogicEventPart
    {
        public override void OnInit()
        {
        }

        public override void SendRewardsAfterConvert(List<LevelReward> rewards)
        {
            base.SendRewardsAfterConvert(rewards);
            LevelReward coins = rewards.Find(x => x.type == SoftCurrencyType.Coins);
            if (coins != null)
            {
                ((PiggyBankEventItem)EventItem).Balance += coins.count;
            }
        }
    }
}
