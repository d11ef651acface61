// Stand-in for the IronSource ads SDK's IronSourceEvents: the rewarded video events, never raised since no ad is shown.
using System;

public static class IronSourceEvents
{
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;

	public static event Action onRewardedVideoAdClosedEvent;
}
