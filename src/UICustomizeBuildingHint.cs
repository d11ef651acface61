/*
 * Places a hint above a customize-building tile and shows either an already-purchased marker or a
 * localized price, optionally with a localized title. When customization is free, it returns
 * before activating itself.
 */
using UnityEngine;
using TMPro;

public class UICustomizeBuildingHint : MonoBehaviour
{
    public bool useTitle;
    public TMP_Text titleTextElement;
    public TMP_Text priceTextElement;
    public GameObject goAlreadyPurchased;
    public GameObject goPrice;

    public void ShowHint(UICustomizeBuildingElement customizeBuildingElement, bool freeCustomization)
    {
        if (freeCustomization)
            return;

        gameObject.SetActive(true);

        // Only x follows the tile; the hint keeps its own y, and z becomes 0 from the two-argument
        // constructor.
        transform.position = new Vector3(customizeBuildingElement.transform.position.x, transform.position.y);

        BuildingSkinOption skinOption = customizeBuildingElement.SkinOption;

        if (useTitle)
        {
            // The title key joins building id and skin name and is looked up in the Buildings
            // table.
            string buildingName = Language.Get($"{skinOption.BuildingId}.{skinOption.Name}", "Buildings");

            titleTextElement.text = buildingName;
        }

        if (freeCustomization)
        {
            goAlreadyPurchased.SetActive(false);
            goPrice.SetActive(false);
            return;
        }

        if (skinOption.Purchased)
        {
            goAlreadyPurchased.SetActive(true);
            goPrice.SetActive(false);
        }
        else
        {
            string price = string.Format(Language.Get("Custmoization.PriceFmt", "Common"), skinOption.Price);
            priceTextElement.text = price;

            goAlreadyPurchased.SetActive(false);
            goPrice.SetActive(true);
        }
    }

    public void HideHint()
    {
        gameObject.SetActive(false);
    }
}
