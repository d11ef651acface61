// Stand-in for the IronSource ads SDK (IronSource.Agent): no ads and no advertiser id on this machine.
public class IronSource
{
	static readonly IronSource s_Agent = new IronSource();

	public static IronSource Agent => s_Agent;

	/// <summary>There is no advertising service here: the id is empty.</summary>
	public string getAdvertiserId() => string.Empty;

	/// <summary>No ads are loaded or shown here, so there is nothing to pause or resume.</summary>
	public void onApplicationPause(bool isPaused)
	{
	}

	/// <summary>No video is ever loaded here.</summary>
	public bool isRewardedVideoAvailable() => false;

	/// <summary>Without a loaded video nothing is shown, so none of IronSourceEvents' video events is raised.</summary>
	public void showRewardedVideo(string placementName)
	{
	}
}
