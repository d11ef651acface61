/*
 * Builds and caches one transaction id per product key in PlayerPrefs under "txn." plus the key.
 * The id is made from a store id, the product key, a server id and the current time in
 * milliseconds.
 */
using UnityEngine;

public class IAPInternal
{
	public string GenerateInternalId(string productKey)
	{
		// With productKey "pack1", the result has the form store.pack1.serverId.milliseconds.
		string internalId = string.Format("{0}.{1}.{2}.{3}", GetStoreId(), productKey, GameServer.Instance.GetActualId, DateTimeUtils.GetCurrentTimeInMs());

		PlayerPrefs.SetString("txn." + productKey, internalId);
		PlayerPrefs.Save();

		return internalId;
	}

	public string GetInternalId(string productKey)
	{
		// An empty or missing entry triggers generation, so the first call creates and saves the
		// id and later calls return it unchanged.
		string id = PlayerPrefs.GetString("txn." + productKey);

		if (string.IsNullOrEmpty(id))
		{
			id = GenerateInternalId(productKey);
		}

		return id;
	}

	string GetStoreId()
	{
		string internalStoreId = "gp";

		return internalStoreId;
	}
}
