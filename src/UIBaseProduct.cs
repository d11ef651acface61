using Products;
using TMPro;

/// <summary>
/// Shows one product: its count.
/// </summary>
public class UIBaseProduct : UIObject<Product>
{
    public TMP_Text countText;

    protected override void OnOriginSet()
    {
        if (countText != null)
        {
            countText.text = Origin != null ? Origin.Count.ToString() : string.Empty;
        }
    }
}
