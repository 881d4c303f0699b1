/*
 * Builds the file-system paths and server URLs used for downloadable content. Location supplies
 * three roots: the server base, read from an environment variable with a built-in fallback; the
 * streaming-assets Textures folder; and the persistent data path, cached on first read. URLManager
 * joins these roots with fixed folder names to reach package pictures, archives, the content list
 * and sound files.
 */
using UnityEngine;

namespace DLC 
{
	public static class Location
	{
		#region Constants
		private static string	_localPrefix;

		public static string Server
		{
			get { return System.Environment.GetEnvironmentVariable("PUZZLES_SERVER_URL") ?? "http://puzzles.example/Puzzles"; }
		}

		public static string Prepackaged
		{
			get { return FileUtils.CombinePath(Application.streamingAssetsPath, "Textures"); }
		}

		public static string Local
		{
			// Caches persistentDataPath in _localPrefix on the first read; later reads return the
			// cached value.
			get { return (_localPrefix ?? (_localPrefix = Application.persistentDataPath)); }
		}
		#endregion
	}

	public class URLManager {

		#region  Constructor
		public URLManager()
		{
			
		}
		#endregion

		#region Constants

		private const string TEXTURES_ASSET_FOLDER_NAME = "Textures";
		private const string PACKAGES_FOLDER_NAME = "Packages";

		private const string COVERS_FOLDER_NAME    = "Covers";

		private static string _platformJSONName
		{
			get { return "packages.droid.kids.v7.json"; }
		}

		#endregion

		#region Properties

		public static string StartingSetsConfigPath
		{
			get { return "PictureSets/prepacked.sets"; }
		}

		public static string GenericPicturesRoot
		{
			get { return FileUtils.CombinePath(TEXTURES_ASSET_FOLDER_NAME, PACKAGES_FOLDER_NAME); }
		}
		/// <summary>
		/// Resolves to the same relative path as GenericPicturesRoot, so pictures and archives
		/// share one folder.
		/// </summary>
		public static string GenericArchivesRoot
		{
			get { return FileUtils.CombinePath(TEXTURES_ASSET_FOLDER_NAME, PACKAGES_FOLDER_NAME); }
		}

		public static string PicturesRoot
		{
			get { return FileUtils.CombinePath(Location.Local, GenericPicturesRoot); }
		}
		
		public static string ArchivesRoot
		{
			get { return FileUtils.CombinePath(Location.Local, GenericArchivesRoot); }
		}

		public static string ExternalContentListURL
		{
			get { return FileUtils.CombinePath(Location.Server, _platformJSONName); }
		}

		public static string LocalContentListURL
		{
			get { return FileUtils.CombinePath(Location.Local, TEXTURES_ASSET_FOLDER_NAME, _platformJSONName); }
		}
		#endregion

		#region Public Functions
		public static string AddPrefix(string path) {
			return FileUtils.CombinePath(Location.Server, path);
		}
		
		public static string GetPrepackagedPicturePath(Picture picture, bool isCover, bool isDestination)
		{
			// isDestination picks the persistent data root over streaming assets, and isCover adds
			// the Covers folder between the set alias and the file name; otherwise an empty
			// segment is passed.
			string path = FileUtils.CombinePath((isDestination ? Application.persistentDataPath : Application.streamingAssetsPath), 
				TEXTURES_ASSET_FOLDER_NAME, 
				PACKAGES_FOLDER_NAME, 
			    picture.PictureSetAlias, 
				(isCover ? COVERS_FOLDER_NAME : string.Empty),
				picture.Filename);
			
			return path;
		}

		public static string GetPathSound(string urlLocation, string name) {
			return FileUtils.CombinePath(Location.Server, urlLocation, name);
		}
		#endregion

	}

}
