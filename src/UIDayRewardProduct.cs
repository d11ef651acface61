/// <summary>
/// A gift shown in the day reward popup.
/// </summary>
public class UIDayRewardProduct : UIBaseProduct
{
}
