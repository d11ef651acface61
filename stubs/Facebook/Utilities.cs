// Stand-in for the Facebook SDK's Utilities (Facebook.Unity): typed look-ups in result dictionaries.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class Utilities
	{
		/// <summary>True and the value when the key is there and holds a T; false and default otherwise.</summary>
		public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
		{
			if (dictionary != null && key != null && dictionary.TryGetValue(key, out object found) && found is T typed)
			{
				value = typed;
				return true;
			}
			value = default(T);
			return false;
		}
	}
}
