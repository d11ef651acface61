using Products;
using UnityEngine;

namespace Business
{
    /// <summary>
    /// A business that, once its timer is up, offers a rewarded video; watching it gives the
    /// products pack named after the business and restarts the timer.
    /// </summary>
    public class AdsTimedActionBusiness : TimedActionBusiness
    {
        public const string DEFAULT_PLACEMENT = "Business";

        /// <summary>
        /// Offers the video; the reward and the usual business tracking follow a watched video.
        /// </summary>
        public override void Action()
        {
            Action(DEFAULT_PLACEMENT);
        }

        public void Action(string placement)
        {
            if (!Ready())
                return;

            MonoSingleton<AdvertisementManager>.Instance.ShowRewardedVideo(placement, success =>
            {
                if (success)
                    GiveReward(placement);
            });
        }

        private void GiveReward(string placement)
        {
            BaseProductsPack pack = MonoSingleton<GameController>.Instance.ProductPackStorage.GetPack(name);
            if (pack != null)
            {
                pack.Use();
                pack.Track(AnalyticsConstants.GS_PRODUCT_ACTION_RECEIVED_AS_REWARD, placement);
            }
            else
            {
                Debug.LogWarning("No products pack for business " + name);
            }
            startTime = DateTimeUtils.GetCurrentTime();
            activeCloud = false;
            base.Action();
        }

        public override void CloudAction()
        {
            Action();
        }
    }
}
