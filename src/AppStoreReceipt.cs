/*
 * Parses a JSON receipt string, keeps its TransactionID and Payload fields, and logs the store
 * name, transaction id and payload as it reads them.
 */
using SimpleJSON;
using UnityEngine;

public class AppStoreReceipt
{
	public string Payload { get; private set; }
	public string TransactionId { get; private set; }

	public AppStoreReceipt(string receiptString)
	{
		JSONNode dataReceipt = JSONNode.Parse(receiptString);
		var store = (string) dataReceipt["Store"];
		Debug.Log("Store: " + store);
		TransactionId = (string)dataReceipt["TransactionID"];
		Debug.Log("TransactionID: " + TransactionId);
		Payload = (string) dataReceipt["Payload"];
		Debug.Log("Payload: " + Payload);
	}
}
