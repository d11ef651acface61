// Stand-in for Unity's download handlers (UnityEngine.Networking): keep the response body; the texture handler makes a Texture2D of it.
using System;
using System.Text;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		volatile byte[] m_Data;

		/// <summary>Called from the request's worker thread with the whole response body.</summary>
		internal void Receive(byte[] data)
		{
			m_Data = data;
		}

		public byte[] data => m_Data ?? Array.Empty<byte>();

		public string text
		{
			get
			{
				byte[] bytes = m_Data;
				return bytes == null ? "" : Encoding.UTF8.GetString(bytes);
			}
		}
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public sealed class DownloadHandlerTexture : DownloadHandler
	{
		Texture2D m_Texture;

		/// <summary>The downloaded image as a texture, made on first read on the main thread.</summary>
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null)
				{
					m_Texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
					byte[] bytes = data;
					if (bytes.Length > 0)
					{
						m_Texture.LoadImage(bytes);
					}
				}
				return m_Texture;
			}
		}

		public static Texture2D GetContent(UnityWebRequest www)
		{
			if (!(www.downloadHandler is DownloadHandlerTexture handler))
			{
				throw new InvalidOperationException("The request's download handler is not a DownloadHandlerTexture");
			}
			return handler.texture;
		}
	}
}
