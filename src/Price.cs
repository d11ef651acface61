/*
 * Serializable pair of currency type and amount; GetIcon looks up that currency's sprite in the
 * global currency settings.
 */
using UnityEngine;

[System.Serializable]
public class Price
{
	public SoftCurrencyType currencyType;
	public int value;

	public Sprite GetIcon()
	{
		CurrencySettings currencySettings = ResourceManager.GetCurrencySettings();
		return currencySettings.Find(currencyType).sprite;
	}
}
