// Stand-in for Unity's legacy WWW class (namespace UnityEngine): a GET started at construction over UnityWebRequest, and URL escaping.
using System.Net;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		readonly UnityWebRequest m_Request;

		readonly UnityWebRequestAsyncOperation m_Operation;

		public WWW(string url)
		{
			m_Request = UnityWebRequest.Get(url);
			m_Operation = m_Request.SendWebRequest();
		}

		public bool isDone => m_Operation.isDone;

		/// <summary>Null while running and on success; the connection error, or "code reason" for an HTTP error status.</summary>
		public string error
		{
			get
			{
				if (!isDone)
				{
					return null;
				}
				if (m_Request.isNetworkError)
				{
					return m_Request.error;
				}
				if (m_Request.responseCode >= 400)
				{
					return m_Request.responseCode + " " + m_Request.m_ReasonPhrase;
				}
				return null;
			}
		}

		public override bool keepWaiting => !isDone;

		/// <summary>URL-escapes UTF-8 text: letters, digits and -_.!*() stay, a space becomes '+', the rest %XX.</summary>
		public static string EscapeURL(string s)
		{
			return UrlEncode(s);
		}

		internal static string UrlEncode(string s)
		{
			if (s == null)
			{
				return null;
			}
			return WebUtility.UrlEncode(s);
		}
	}
}
