/*
 * Base for request data; ToString serializes the public fields of the runtime type with
 * JsonUtility.
 */
using UnityEngine;
using System;

[Serializable]
public class JSONUtilityData
{
	public JSONUtilityData()
	{
	}

	public override string ToString()
	{
		return JsonUtility.ToJson(this);
	}
}
