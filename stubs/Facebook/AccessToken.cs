// Stand-in for the Facebook SDK's AccessToken (Facebook.Unity): there is never a current token, since nobody logs in.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken => null;

		public string TokenString { get; private set; }

		public string UserId { get; private set; }

		public IEnumerable<string> Permissions { get; private set; }
	}
}
