// Stand-in for Unity's UnityWebRequestTexture (UnityEngine.Networking): a GET whose body becomes a texture.
namespace UnityEngine.Networking
{
	public static class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri)
		{
			return new UnityWebRequest(uri, "GET")
			{
				downloadHandler = new DownloadHandlerTexture()
			};
		}
	}
}
