/*
 * Generic server response whose data field holds a payload of type T.
 */
using System;

[Serializable]
public class GameServerResponse<T> : BaseServerResponce
{
	public T data;
}
