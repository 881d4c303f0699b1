/*
 * Names the download kinds as plain string labels.
 */
using UnityEngine;

namespace DLC.Downloader
{
	public sealed class DownloaderTaskType 
	{
		public static string JSON = "JSON";

		public static string Cover = "COVER";

		public static string SetArchive = "ARCHIVE";



	}
}
