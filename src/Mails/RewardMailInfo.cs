namespace Mails
{
    /// <summary>
    /// A mail that brings one reward (coins, a booster, lives, ...), shown by the reward mail
    /// prefab with a button that takes it.
    /// </summary>
    public class RewardMailInfo : MailInfo
    {
        public RewardType rewardType;
        public int amount;

        public BaseReward GetReward()
        {
            return BaseReward.CreateRewardByType(rewardType, amount);
        }

        public override UIMailObject GetPrefab()
        {
            return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<UIMailObject>("uibundle", "RewardMail", true);
        }
    }
}
