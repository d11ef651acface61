// Stand-in for the Soomla Traceback SDK's helpers (Soomla.Traceback.Macros): debug logging to Unity's log.
using UnityEngine;

namespace Soomla.Traceback.Macros
{
	public static class TracebackUtils
	{
		public static void LogDebug(string tag, string message)
		{
			Debug.Log(tag + " " + message);
		}
	}
}
