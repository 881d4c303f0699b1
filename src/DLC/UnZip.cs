using System;
using Ionic.Zip;
using UnityEngine;

namespace DLC
{
	public static class UnZip
	{
		/// <summary>
		/// Unpacks a set's archive into root/alias, then tells the callback whether it worked.
		/// </summary>
		public static void unZipFile(string archivePath, string root, string alias, Action<bool, string> callback)
		{
			bool isCompleted = false;
			try
			{
				using (ZipFile zip = ZipFile.Read(archivePath))
				{
					zip.ExtractAll(FileUtils.CombinePath(root, alias), ExtractExistingFileAction.OverwriteSilently);
				}
				isCompleted = true;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}

			if (callback != null)
			{
				callback(isCompleted, alias);
			}
		}
	}
}
