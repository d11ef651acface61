/*
 * Builds localized name, unavailable-name and description strings for a shop pack type from keys
 * like "{type}.Name", each looked up with "Shop".
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopType
{
    public Shop.ShopPackType shopType;

    public string LocalizedShopTypeName => Language.Get($"{shopType}.Name", "Shop");
    
    public string UnavailableShopTypeName => Language.Get($"{shopType}.UnavailableName", "Shop");
    
    public string LocalizedShopTypeDescription => Language.Get($"{shopType}.Description", "Shop");
}
