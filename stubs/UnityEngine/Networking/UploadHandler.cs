// Stand-in for Unity's upload handlers (UnityEngine.Networking): the body bytes and content type a request sends.
namespace UnityEngine.Networking
{
	public class UploadHandler
	{
		internal byte[] m_Data;

		public byte[] data => m_Data;

		public string contentType { get; set; }
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data)
		{
			m_Data = data;
		}
	}
}
