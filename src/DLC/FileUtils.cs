using System;
using System.Linq;

namespace DLC
{
	public static class FileUtils
	{
		/// <summary>
		/// Joins the parts with "/", skipping null or empty ones.
		/// </summary>
		public static string CombinePath(params string[] parts)
		{
			return string.Join("/", parts.Where(part => !string.IsNullOrEmpty(part)));
		}

		public static bool IsURL(string path)
		{
			return !string.IsNullOrEmpty(path)
				&& (path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Keeps a downloaded file out of device backups; this platform has no such backup, so it
		/// does nothing.
		/// </summary>
		public static void SetNoBackupFlag(string path)
		{
		}
	}
}
