/// <summary>
/// Mutable record for one building skin step: owning building id, name, back-office id, price,
/// purchase flag, sprite names and shop status.
/// </summary>
public class BuildingSkinOption
{
	public string BuildingId;
    public string Name;
    public int BackofficeId;
	public int Price;
	public bool Purchased;
	public string UISprite;
	public string GameworldSprite;
	public Shop.Status status;
}
