/*
 * Deposit data the server uses to validate a mobile purchase, and a pending item that pairs it
 * with the store product and the receipt payload.
 */
using UnityEngine.Purchasing;

[System.Serializable]
public class DepositDTO
{
	public int level;
	public string platform;
	public string receipt;
	public int gold;
	public string iso;
	public float amount;
}

public class IAPPendingItem
{
	public Product Product { get; set; }

	public string Payload { get; set; }

	public DepositDTO DepositData { get; set; }
}
