// Stand-in for Unity's SystemInfo: what this machine reports (OS, memory, model), a stable id for each data folder; no graphics device.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string s_DeviceModel;

		/// <summary>
		/// A stable id for this device: each data folder (Application.persistentDataPath) stands for one
		/// device, so the id is the SHA-1 of the folder's full path, as 40 hex digits. Stored nowhere.
		/// </summary>
		public static string deviceUniqueIdentifier =>
			Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(Application.persistentDataPath)))).ToLowerInvariant();

		/// <summary>The machine's product name and maker from its firmware tables, as "product (maker)"; "PC" when unknown.</summary>
		public static string deviceModel
		{
			get
			{
				if (s_DeviceModel == null)
				{
					string product = ReadFirstLine("/sys/class/dmi/id/product_name");
					string vendor = ReadFirstLine("/sys/class/dmi/id/sys_vendor");
					s_DeviceModel = string.IsNullOrEmpty(product) ? "PC" : string.IsNullOrEmpty(vendor) ? product : product + " (" + vendor + ")";
				}
				return s_DeviceModel;
			}
		}

		/// <summary>The operating system's description with its word size, e.g. "Linux 6.1.0 ... 64bit".</summary>
		public static string operatingSystem => RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : " 32bit");

		/// <summary>The machine's physical memory in megabytes (MemTotal of /proc/meminfo, else what the runtime sees).</summary>
		public static int systemMemorySize
		{
			get
			{
				string[] total = (ReadLineStartingWith("/proc/meminfo", "MemTotal:") ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (total.Length >= 2 && long.TryParse(total[1], out long kilobytes))
				{
					return (int)(kilobytes / 1024);
				}
				return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
			}
		}

		/// <summary>Nothing is drawn, so there is no graphics device: Unity's name for that.</summary>
		public static string graphicsDeviceName => "Null Device";

		public static string graphicsDeviceVendor => string.Empty;

		static string ReadFirstLine(string path) => ReadLineStartingWith(path, string.Empty);

		static string ReadLineStartingWith(string path, string start)
		{
			try
			{
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						if (line.StartsWith(start, StringComparison.Ordinal))
						{
							return line.Trim();
						}
					}
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
			return null;
		}
	}
}
