// Stand-in for the IronSource ads SDK's IronSourcePlacement: the placement a rewarded video was shown at.
public class IronSourcePlacement
{
	readonly string m_PlacementName;

	public IronSourcePlacement(string placementName)
	{
		m_PlacementName = placementName;
	}

	public string getPlacementName() => m_PlacementName;
}
