// Stand-in for the DevToDev SDK's DTDCustomEventParameters (DevToDev.Analytics): the named values of a custom event.
using System.Collections.Generic;

namespace DevToDev.Analytics
{
	public class DTDCustomEventParameters
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

		/// <summary>Stand-in only: the values added so far by key.</summary>
		public IReadOnlyDictionary<string, object> Values => m_Values;

		/// <summary>A key added again keeps the last value.</summary>
		public void Add(string key, string value) => m_Values[key] = value;

		public void Add(string key, long value) => m_Values[key] = value;

		public void Add(string key, double value) => m_Values[key] = value;

		public void Add(string key, bool value) => m_Values[key] = value;
	}
}
