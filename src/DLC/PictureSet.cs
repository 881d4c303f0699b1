using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SimpleJSON;
using DLC.Marshalling;

namespace DLC
{
	/// <summary>
	/// A package of pictures. Its archive is "Textures/Packages/alias.zip" and unpacks into
	/// "Textures/Packages/alias"; its cover is "Textures/Packages/Covers/alias.png"; the same paths
	/// under the server root and under the data folder.
	/// </summary>
	public class PictureSet
	{
		private const string COVERS_FOLDER_NAME = "Covers";

		public int Version = 0;
		public string Alias = string.Empty;
		public string Name = string.Empty;
		public string Description = string.Empty;
		public PictureSetType Type = PictureSetType.REGULAR;
		public string ItemID = string.Empty;
		public string RibbonID = string.Empty;
		public string StringSetID = string.Empty;
		public bool AutoloadEnabled = false;
		public bool IsImageOfTheDay = false;
		public bool SuppressStatusPaid = false;
		public bool HideLocked = false;
		public DateFrame DateFrame = new DateFrame();
		public DateFrame VisibilityDateFrame = new DateFrame();
		public DateFrame FreeDateFrame = DateFrame.Expired;

		public PictureSetStatus Status = PictureSetStatus.UNKNOWN;
		public bool PackageFavorite = false;

		[XmlArrayItem("Picture")]
		public Picture[] Pictures = new Picture[0];

		public PictureSet() { } // Needed for XML serializer

		public PictureSet(string alias, PictureSetType type)
		{
			Alias = alias;
			Name = alias;
			Type = type;
		}

		public PictureSet(JSONNode node)
		{
			Version = node["version"].AsInt;

			// Optional keys read as empty, as a saved catalogue reads them back.
			Alias = (string)node["package_id"];
			Name = (string)node["name"] ?? string.Empty;
			Description = (string)node["description"] ?? string.Empty;
			ItemID = (string)node["item_id"] ?? string.Empty;
			RibbonID = (string)node["ribbon_id"] ?? string.Empty;
			StringSetID = (string)node["string_set_id"] ?? string.Empty;
			AutoloadEnabled = node["autoload"].AsBool;
			IsImageOfTheDay = node["image_of_the_day"].AsBool;
			SuppressStatusPaid = node[ContentStoreParser.KEY_SUPPRESS_STATUS_PAID].AsBool;
			HideLocked = node[ContentStoreParser.KEY_HIDE_LOCKED].AsBool;

			DateFrame = new DateFrame(node[ContentStoreParser.KEY_DATE_FRAME]);
			VisibilityDateFrame = new DateFrame(node[ContentStoreParser.KEY_VISIBILITY_DATE_FRAME]);
			// Without a free time frame the set is never free by date.
			DateFrame freeFrame = new DateFrame(node[ContentStoreParser.KEY_FREE_DATE_FRAME]);
			if (!string.IsNullOrEmpty(freeFrame.StartDateString) || !string.IsNullOrEmpty(freeFrame.EndDateString))
			{
				FreeDateFrame = freeFrame;
			}

			Pictures = new Picture[node["size"].AsInt];
			for (int i = 0; i < Pictures.Length; i++)
			{
				Pictures[i] = new Picture(Alias, i);
			}
			foreach (JSONNode index in node["free_pictures"].AsArray)
			{
				Pictures[index.AsInt].IsStrictlyFree = true;
			}
		}

		#region Catalogue entry
		[XmlIgnore]
		public TradingItem TradingItem
		{
			get { return Content.GetTradingItemByItemID(ItemID); }
		}

		[XmlIgnore]
		public string ProductID
		{
			get { return (TradingItem != null ? TradingItem.ProductID : string.Empty); }
		}

		/// <summary>
		/// The store's localized price; throws while the store does not know the product.
		/// </summary>
		[XmlIgnore]
		public string Cost
		{
			get { return (TradingItem != null ? TradingItem.LocalizedCost : string.Empty); }
		}

		[XmlIgnore]
		public StoreCoverRibbon CoverRibbon
		{
			get
			{
				StoreCoverRibbon ribbon;
				return (!string.IsNullOrEmpty(RibbonID) && Content.Instance.StoreCoverRibbons.TryGetValue(RibbonID, out ribbon)) ? ribbon : null;
			}
		}

		public void EnforceItemID(string itemID)
		{
			ItemID = itemID;
		}
		#endregion

		#region Rules
		/// <summary>
		/// Sold through a valid trading item, unless inside its free time frame.
		/// </summary>
		[XmlIgnore]
		public bool IsPaid
		{
			get { return TradingItem != null && TradingItem.IsValid && !FreeDateFrame.IsActive; }
		}

		/// <summary>
		/// Paid and not bought yet.
		/// </summary>
		[XmlIgnore]
		public bool CouldBePurchased
		{
			get { return IsPaid && Soomla.Store.StoreInventory.GetItemBalance(ProductID) <= 0; }
		}

		[XmlIgnore]
		public bool HasFreePictures
		{
			get { return Pictures.Any(picture => picture.IsFree); }
		}

		[XmlIgnore]
		public bool CouldBeDownloaded
		{
			get
			{
				return (Status == PictureSetStatus.NOT_DOWNLOADED || Status == PictureSetStatus.DOWNLOADING || Status == PictureSetStatus.NOT_UNPACKED)
					&& (!CouldBePurchased || HasFreePictures);
			}
		}

		/// <summary>
		/// Downloaded by itself while its time frame is active, unless nothing in it could be played.
		/// </summary>
		[XmlIgnore]
		public bool Autoload
		{
			get { return AutoloadEnabled && DateFrame.IsActive && (!CouldBePurchased || HasFreePictures); }
		}

		[XmlIgnore]
		public bool ShouldBeDisplayed
		{
			get { return VisibilityDateFrame.IsActive; }
		}
		#endregion

		#region Pictures
		[XmlIgnore]
		public int Size
		{
			get { return Pictures.Length; }
		}

		private List<Picture> _availablePictures;

		/// <summary>
		/// Pictures shown to the player: all of them, but in an image-of-the-day set only those
		/// whose day has come.
		/// </summary>
		private List<Picture> AvailablePictures
		{
			get
			{
				if (_availablePictures == null)
				{
					UpdatePicturesAvailability();
				}
				return _availablePictures;
			}
		}

		public void UpdatePicturesAvailability()
		{
			System.DateTime today = DateHelper.GetCurrentDateAsDateTime();
			_availablePictures = Pictures.Where(picture => !IsImageOfTheDay || DateFrame.StartDate.AddDays(picture.ImageFileIndex) <= today).ToList();
		}

		[XmlIgnore]
		public int AvailableSize
		{
			get { return AvailablePictures.Count; }
		}

		public Picture GetAvailablePicture(int index)
		{
			return (index >= 0 && index < AvailableSize) ? AvailablePictures[index] : null;
		}

		public int GetPictureIndexInAvailables(int indexInPictureSet)
		{
			return AvailablePictures.FindIndex(picture => picture.IndexInPictureSet == indexInPictureSet);
		}

		public void AddPicture(Picture picture)
		{
			Pictures = Pictures.Concat(new Picture[] { picture }).ToArray();
			_availablePictures = null;
		}
		#endregion

		#region Files
		[XmlIgnore]
		public string CoverPath
		{
			get { return FileUtils.CombinePath(URLManager.PicturesRoot, COVERS_FOLDER_NAME, Alias + ".png"); }
		}

		[XmlIgnore]
		public string ExternalCoverPath
		{
			get { return URLManager.AddPrefix(FileUtils.CombinePath(URLManager.GenericPicturesRoot, COVERS_FOLDER_NAME, Alias + ".png")); }
		}

		[XmlIgnore]
		public bool isCoverAvailable
		{
			get { return File.Exists(CoverPath); }
		}

		[XmlIgnore]
		public string ArchivePath
		{
			get { return FileUtils.CombinePath(URLManager.ArchivesRoot, Alias + ".zip"); }
		}

		[XmlIgnore]
		public string ExternalArchivePath
		{
			get { return URLManager.AddPrefix(FileUtils.CombinePath(URLManager.GenericArchivesRoot, Alias + ".zip")); }
		}

		/// <summary>
		/// Sets built on the device (own photos, started, completed) are always available. A
		/// catalogue set is available once every picture is unpacked, not unpacked while only its
		/// archive is there, still downloading while a download runs, not paid while it must be
		/// bought first, and not downloaded otherwise.
		/// </summary>
		public void UpdateStatus()
		{
			if (Type != PictureSetType.REGULAR)
			{
				Status = PictureSetStatus.AVAILABLE;
			}
			else if (Size > 0 && Pictures.All(picture => File.Exists(picture.TexturePath)))
			{
				Status = PictureSetStatus.AVAILABLE;
			}
			else if (File.Exists(ArchivePath))
			{
				Status = PictureSetStatus.NOT_UNPACKED;
			}
			else if (Status != PictureSetStatus.DOWNLOADING)
			{
				Status = (CouldBePurchased && !HasFreePictures && !SuppressStatusPaid) ? PictureSetStatus.NOT_PAID : PictureSetStatus.NOT_DOWNLOADED;
			}
		}
		#endregion

		/// <summary>
		/// Takes a strictly newer catalogue entry. The player's state stays: status, favourite, and
		/// the pictures already known with their progress.
		/// </summary>
		public void Update(PictureSet pictureSet)
		{
			if (Version < pictureSet.Version)
			{
				Name = pictureSet.Name;
				Description = pictureSet.Description;
				ItemID = pictureSet.ItemID;
				RibbonID = pictureSet.RibbonID;
				StringSetID = pictureSet.StringSetID;
				AutoloadEnabled = pictureSet.AutoloadEnabled;
				IsImageOfTheDay = pictureSet.IsImageOfTheDay;
				SuppressStatusPaid = pictureSet.SuppressStatusPaid;
				HideLocked = pictureSet.HideLocked;
				DateFrame = pictureSet.DateFrame;
				VisibilityDateFrame = pictureSet.VisibilityDateFrame;
				FreeDateFrame = pictureSet.FreeDateFrame;

				Picture[] pictures = pictureSet.Pictures;
				for (int i = 0; i < pictures.Length && i < Pictures.Length; i++)
				{
					Pictures[i].IsStrictlyFree |= pictures[i].IsStrictlyFree;
					pictures[i] = Pictures[i];
				}
				Pictures = pictures;
				_availablePictures = null;

				Version = pictureSet.Version;
			}
		}
	}
}
