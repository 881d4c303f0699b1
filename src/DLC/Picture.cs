using System;
using System.Xml.Serialization;

namespace DLC
{
	/// <summary>
	/// One picture of a set. Its files are named after the set, "alias_N.jpg" with N from 1, the
	/// picture under the set's folder and its cover under the folder's "Covers".
	/// </summary>
	public class Picture
	{
		private const string COVERS_FOLDER_NAME = "Covers";

		public string PictureSetAlias = string.Empty;
		public int IndexInPictureSet = 0;
		public bool IsStrictlyFree = false;

		// Keyed by GameState's mode.
		public SerializableDictionary<int, PictureStatusState> Statuses = new SerializableDictionary<int, PictureStatusState>();
		public SerializableDictionary<int, bool> PieceRotation = new SerializableDictionary<int, bool>();

		public Picture() { } // Needed for XML serializer

		public Picture(string setAlias, int index)
		{
			PictureSetAlias = setAlias;
			IndexInPictureSet = index;
		}

		[XmlIgnore]
		public PictureSet PictureSet
		{
			get { return Content.GetPictureSet(PictureSetAlias); }
		}

		[XmlIgnore]
		public int ImageFileIndex
		{
			get { return IndexInPictureSet; }
		}

		[XmlIgnore]
		public string Filename
		{
			get { return PictureSetAlias + "_" + (ImageFileIndex + 1) + ".jpg"; }
		}

		[XmlIgnore]
		public string TexturePath
		{
			get { return URLManager.GetPrepackagedPicturePath(this, false, true); }
		}

		/// <summary>
		/// The showcase shows the picture itself.
		/// </summary>
		[XmlIgnore]
		public string SpritePath
		{
			get { return TexturePath; }
		}

		[XmlIgnore]
		public string CoverPath
		{
			get { return URLManager.GetPrepackagedPicturePath(this, true, true); }
		}

		[XmlIgnore]
		public string ExternalCoverPath
		{
			get { return URLManager.AddPrefix(FileUtils.CombinePath(URLManager.GenericPicturesRoot, PictureSetAlias, COVERS_FOLDER_NAME, Filename)); }
		}

		/// <summary>
		/// Read from the set's string set, keyed by the picture's number N.
		/// </summary>
		[XmlIgnore]
		public string Description
		{
			get
			{
				PictureSet set = PictureSet;
				StringSets strings;
				string description;
				if (set != null && !string.IsNullOrEmpty(set.StringSetID) && Content.Instance.StringSetsStorage.TryGetValue(set.StringSetID, out strings)
					&& strings.Items.TryGetValue((ImageFileIndex + 1).ToString(), out description))
				{
					return description;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Playable without a purchase: free by itself, or its set is not for sale (free or bought).
		/// </summary>
		[XmlIgnore]
		public bool IsFree
		{
			get
			{
				PictureSet set = PictureSet;
				return IsStrictlyFree || set == null || !set.CouldBePurchased;
			}
		}

		/// <summary>
		/// In an image-of-the-day set picture N is the picture of day N of the set's time frame.
		/// </summary>
		private DateTime DayOfImage
		{
			get
			{
				PictureSet set = PictureSet;
				return (set == null || set.DateFrame.StartDate == DateTime.MinValue) ? DateTime.MinValue : set.DateFrame.StartDate.AddDays(ImageFileIndex);
			}
		}

		[XmlIgnore]
		public bool IsActiveTodayForImageOFTheDay
		{
			get
			{
				PictureSet set = PictureSet;
				return set != null && set.IsImageOfTheDay && DayOfImage == DateHelper.GetCurrentDateAsDateTime();
			}
		}

		public PictureStatusState GetStatus(int mode)
		{
			PictureStatusState state;
			return Statuses.TryGetValue(mode, out state) ? state : PictureStatusState.DEFAULT;
		}

		public void SetStatus(int mode, PictureStatusState state)
		{
			Statuses[mode] = state;
		}

		public bool GetRotationState(int mode)
		{
			bool rotation;
			return PieceRotation.TryGetValue(mode, out rotation) && rotation;
		}

		public void SetRotationState(int mode, bool rotation)
		{
			PieceRotation[mode] = rotation;
		}
	}
}
