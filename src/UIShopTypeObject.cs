using TMPro;

/// <summary>
/// A shop category in the journal's shop tab.
/// </summary>
public class UIShopTypeObject : UIObject<ShopType>
{
    public TMP_Text nameText;
    public TMP_Text descriptionText;

    protected override void OnOriginSet()
    {
        UpdateObject(true);
    }

    /// <summary>
    /// A category of a shop that is not open yet shows its unavailable name.
    /// </summary>
    public void UpdateObject(bool available)
    {
        nameText.text = available ? Origin.LocalizedShopTypeName : Origin.UnavailableShopTypeName;
        descriptionText.text = Origin.LocalizedShopTypeDescription;
    }
}
