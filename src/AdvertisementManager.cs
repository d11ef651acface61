using System;
using CyleTra;

/// <summary>
/// Rewarded videos through the ads SDK. A video that was watched to its reward counts as an ad
/// watched for the CyleTra milestones.
/// </summary>
public class AdvertisementManager : MonoSingleton<AdvertisementManager>
{
    private Action<bool> _rewardedVideoCallback;
    private bool _rewarded;

    protected override void Init()
    {
        base.Init();
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoClosed;
    }

    protected override void OnDestroy()
    {
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoClosed;
        base.OnDestroy();
    }

    /// <summary>
    /// Shows a video at the placement; the callback gets true once it was watched to its reward,
    /// and false at once when no video is available.
    /// </summary>
    public void ShowRewardedVideo(string placement, Action<bool> callback)
    {
        if (!IronSource.Agent.isRewardedVideoAvailable())
        {
            EventHelper.SafeCall(callback, false);
            return;
        }

        _rewardedVideoCallback = callback;
        _rewarded = false;
        IronSource.Agent.showRewardedVideo(placement);
    }

    private void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }

    private void OnRewardedVideoRewarded(IronSourcePlacement placement)
    {
        _rewarded = true;
    }

    private void OnRewardedVideoClosed()
    {
        Action<bool> callback = _rewardedVideoCallback;
        _rewardedVideoCallback = null;
        if (_rewarded)
        {
            MonoSingleton<CyleTraController>.Instance.TrackAdsWatchedEvents();
        }
        EventHelper.SafeCall(callback, _rewarded);
    }
}
