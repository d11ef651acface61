/*
 * Reply whose data holds an id and a test flag.
 */
using System;
using Tournaments.Network;
using UnityEngine;

public class ValidationResponse : BaseServerResponce
{
	
	public ValidationData data;
	
	[Serializable]
	public class ValidationData
	{
		public string id;
		public bool test;
	}
}
