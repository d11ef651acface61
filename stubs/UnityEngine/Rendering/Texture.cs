// Stand-in for Unity's Texture, Texture2D, TextureFormat and ImageConversion.LoadImage: textures keep their size, format and image bytes; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		DXT1 = 10
	}

	public class Texture : Object
	{
		internal int m_Width;

		internal int m_Height;

		public virtual int width => m_Width;

		public virtual int height => m_Height;
	}

	public sealed class Texture2D : Texture
	{
		internal TextureFormat m_Format;

		internal bool m_MipChain;

		/// <summary>The encoded image (PNG or JPEG) last loaded by LoadImage, or null.</summary>
		internal byte[] m_EncodedData;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			if (width < 0 || height < 0)
			{
				throw new ArgumentException("Texture dimensions can't be negative.");
			}
			m_Width = width;
			m_Height = height;
			m_Format = textureFormat;
			m_MipChain = mipChain;
		}
	}

	public static class ImageConversion
	{
		/// <summary>
		/// Loads a PNG or JPEG image into the texture: the texture takes the image's size, and the
		/// format Unity gives it (ARGB32 for PNG, RGB24 for JPEG). Returns false, leaving the
		/// texture as it was, if the bytes are not a PNG or JPEG image.
		/// </summary>
		public static bool LoadImage(this Texture2D tex, byte[] data)
		{
			if (tex == null)
			{
				throw new NullReferenceException();
			}
			if (data == null || !TryReadSize(data, out int width, out int height, out TextureFormat format))
			{
				return false;
			}
			tex.m_Width = width;
			tex.m_Height = height;
			tex.m_Format = format;
			tex.m_EncodedData = (byte[])data.Clone();
			return true;
		}

		static bool TryReadSize(byte[] data, out int width, out int height, out TextureFormat format)
		{
			width = height = 0;
			format = TextureFormat.RGBA32;
			byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data.Length >= 24 && StartsWith(data, png) && data[12] == 'I' && data[13] == 'H' && data[14] == 'D' && data[15] == 'R')
			{
				width = BigEndian(data, 16, 4);
				height = BigEndian(data, 20, 4);
				format = TextureFormat.ARGB32;
				return width > 0 && height > 0;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				format = TextureFormat.RGB24;
				return TryReadJpegSize(data, out width, out height);
			}
			return false;
		}

		/// <summary>Walks the JPEG segments to the first start-of-frame marker, which holds the size.</summary>
		static bool TryReadJpegSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			int i = 2;
			while (i + 4 <= data.Length)
			{
				if (data[i] != 0xFF)
				{
					return false;
				}
				byte marker = data[i + 1];
				if (marker == 0xFF)
				{
					i++;
					continue;
				}
				if (marker == 0xD8 || marker == 0x01 || marker >= 0xD0 && marker <= 0xD7)
				{
					i += 2;
					continue;
				}
				if (marker == 0xD9 || marker == 0xDA)
				{
					return false;
				}
				int length = BigEndian(data, i + 2, 2);
				bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
				if (startOfFrame)
				{
					if (i + 9 > data.Length)
					{
						return false;
					}
					height = BigEndian(data, i + 5, 2);
					width = BigEndian(data, i + 7, 2);
					return width > 0 && height > 0;
				}
				i += 2 + length;
			}
			return false;
		}

		static bool StartsWith(byte[] data, byte[] prefix)
		{
			for (int i = 0; i < prefix.Length; i++)
			{
				if (data[i] != prefix[i])
				{
					return false;
				}
			}
			return true;
		}

		static int BigEndian(byte[] data, int offset, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++)
			{
				value = (value << 8) | data[offset + i];
			}
			return value;
		}
	}
}
