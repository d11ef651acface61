// Stand-in for the IronSource ads SDK (IronSource.Agent): no ads and no advertiser id on this machine.
public class IronSource
{
	static readonly IronSource s_Agent = new IronSource();

	public static IronSource Agent => s_Agent;

	/// <summary>There is no advertising service here: the id is empty.</summary>
	public string getAdvertiserId() => string.Empty;
}
