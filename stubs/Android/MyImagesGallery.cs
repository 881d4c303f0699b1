// Stand-in for the com.gallery.myimagesgallery Java plugin: the device gallery / camera picker.
// It "picks" the host's picture (env PUZZLES_GALLERY_PICTURE or Picture), stores it as the image and its cover,
// and answers the named object's IsImageFromGalleryChosen with "true", or "false" when there is no picture.
using System;
using System.IO;

namespace com.gallery.myimagesgallery
{
	public class MyImagesGallery
	{
		public static string Picture = Environment.GetEnvironmentVariable("PUZZLES_GALLERY_PICTURE");
		public static int StartCount;
		public static bool LastCameraMode;

		private readonly string gameObjectName;
		private readonly string imagePath;
		private readonly string coverPath;

		public MyImagesGallery(string gameObjectName, string imagePath, string coverPath)
		{
			this.gameObjectName = gameObjectName;
			this.imagePath = imagePath;
			this.coverPath = coverPath;
		}

		public void startActivity(object activity, bool isCameraModeChosen)
		{
			StartCount++;
			LastCameraMode = isCameraModeChosen;
			bool chosen = !string.IsNullOrEmpty(Picture) && File.Exists(Picture);
			if (chosen)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(imagePath));
				Directory.CreateDirectory(Path.GetDirectoryName(coverPath));
				File.Copy(Picture, imagePath, true);
				File.Copy(Picture, coverPath, true);
			}
			com.unity3d.player.UnityPlayer.UnitySendMessage(gameObjectName, "IsImageFromGalleryChosen", chosen ? "true" : "false");
		}
	}
}
