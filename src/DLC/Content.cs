/*
 * Holds the loaded catalogue in one static Instance whose dictionaries are keyed by each entry's
 * id, with static lookups that all read that Instance, so it must be set before any of them runs.
 * Entries come in through the Add methods, which all go through AddOrUpdate: a new key stores the
 * incoming object, and a known key keeps the stored object and lets its Update copy the incoming
 * data in. Lookups of picture sets by alias also reach the device-built sets when the catalogue
 * has no match.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace DLC
{
	/// <summary>
	/// The catalogue: everything the content list gave, saved whole by ContentLoader. The sets built
	/// on the device (own photos, started, completed) and the last used picture are kept apart and
	/// not saved.
	/// </summary>
	public class Content
	{
		/// <summary>
		/// Null until assigned; every static lookup and property below dereferences it.
		/// </summary>
		public static Content Instance;

		public static PictureSet MyImages;
		public static PictureSet Started;
		public static PictureSet Completed;
		public static Picture LastUsed;

		/// <summary>
		/// Each dictionary is keyed by the id its Add method reads: the alias for picture sets and
		/// offers; the section, banner, item, bundle, ribbon, track or set id; and the network
		/// name.
		/// </summary>
		public SerializableDictionary<string, PictureSet> PictureSets = new SerializableDictionary<string, PictureSet>();
		public SerializableDictionary<string, StoreSection> StoreSections = new SerializableDictionary<string, StoreSection>();
		public SerializableDictionary<string, StoreBanner> StoreBanners = new SerializableDictionary<string, StoreBanner>();
		public SerializableDictionary<string, TradingItem> TradingItems = new SerializableDictionary<string, TradingItem>();
		public SerializableDictionary<string, StoreBundle> StoreBundles = new SerializableDictionary<string, StoreBundle>();
		public SerializableDictionary<string, StoreOffer> StoreOffers = new SerializableDictionary<string, StoreOffer>();
		public SerializableDictionary<string, StoreCoverRibbon> StoreCoverRibbons = new SerializableDictionary<string, StoreCoverRibbon>();
		public SerializableDictionary<string, Soundtrack> SoundTracks = new SerializableDictionary<string, Soundtrack>();
		public SerializableDictionary<string, StringSets> StringSetsStorage = new SerializableDictionary<string, StringSets>();
		public SerializableDictionary<string, NetworkInfo> Networks = new SerializableDictionary<string, NetworkInfo>();

		public Content() { }

		#region Lookups
		/// <summary>
		/// Hands out the live dictionary, so changes made through it change the catalogue.
		/// </summary>
		public static Dictionary<string, PictureSet> Regular
		{
			get { return Instance.PictureSets; }
		}

		public static Dictionary<string, Soundtrack> Tracks
		{
			get { return Instance.SoundTracks; }
		}

		public static PictureSet GetPictureSet(string alias)
		{
			PictureSet pictureSet;
			if (string.IsNullOrEmpty(alias))
			{
				return null;
			}
			// A catalogue set wins over a device-built set with the same alias; device sets that
			// are still null are skipped by the filter below.
			if (Instance.PictureSets.TryGetValue(alias, out pictureSet))
			{
				return pictureSet;
			}
			return new PictureSet[] { MyImages, Started, Completed }.FirstOrDefault(set => set != null && set.Alias == alias);
		}

		/// <summary>
		/// The set of the page UIManager.ShowPage opened last.
		/// </summary>
		public static PictureSet GetActivePictureSet()
		{
			return GetPictureSet(GameState.PictureSetAlias);
		}

		public static PictureSet GetPictureSetByProductID(string productID)
		{
			// Empty ids are guarded because a set with no trading item reports an empty ProductID
			// and would otherwise match. Only the catalogue and MyImages are searched, not Started
			// or Completed.
			if (string.IsNullOrEmpty(productID))
			{
				return null;
			}
			return Instance.PictureSets.Values.Concat(new PictureSet[] { MyImages }).FirstOrDefault(set => set != null && set.ProductID == productID);
		}

		public static Picture GetPictureByAliasAndIndex(string alias, int index)
		{
			PictureSet pictureSet = GetPictureSet(alias);
			// Matches by the stored IndexInPictureSet, not by array position; null when the set or
			// the index is unknown.
			return (pictureSet != null ? pictureSet.Pictures.FirstOrDefault(picture => picture.IndexInPictureSet == index) : null);
		}

		public static TradingItem GetTradingItemByItemID(string itemID)
		{
			TradingItem item;
			// The empty check comes first because TryGetValue throws on a null key.
			return (!string.IsNullOrEmpty(itemID) && Instance.TradingItems.TryGetValue(itemID, out item)) ? item : null;
		}

		public static StoreBanner GetBanner(string bannerID)
		{
			StoreBanner banner;
			return (!string.IsNullOrEmpty(bannerID) && Instance.StoreBanners.TryGetValue(bannerID, out banner)) ? banner : null;
		}

		public static List<StoreOffer> GetOffersFor(string itemID)
		{
			// Returns a new list on each call, empty when no offer names the item.
			return Instance.StoreOffers.Values.Where(offer => offer.ItemID == itemID).ToList();
		}

		public static List<StoreBanner> GetInterceptorsFor(string itemID)
		{
			return Instance.StoreBanners.Values.Where(banner => banner.CanIntercept(itemID)).ToList();
		}

		public static bool IsSetRegular(string alias)
		{
			PictureSet pictureSet = GetPictureSet(alias);
			return pictureSet != null && pictureSet.Type == PictureSetType.REGULAR;
		}

		public static bool HasSetStatus(string alias, PictureSetStatus status)
		{
			PictureSet pictureSet = GetPictureSet(alias);
			return pictureSet != null && pictureSet.Status == status;
		}
		#endregion

		#region Filling from the content list
		public void AddPictureSetToInstance(PictureSet pictureSet)
		{
			AddOrUpdate(PictureSets, pictureSet.Alias, pictureSet, existing => existing.Update(pictureSet));
		}

		public void AddSectionToInstance(StoreSection section)
		{
			AddOrUpdate(StoreSections, section.SectionID, section, existing => existing.Update(section));
		}

		public void AddBannerToInstance(StoreBanner banner)
		{
			AddOrUpdate(StoreBanners, banner.BannerID, banner, existing => existing.Update(banner));
		}

		public void AddTradingItemToInstance(TradingItem item)
		{
			AddOrUpdate(TradingItems, item.ItemID, item, existing => existing.Update(item));
		}

		public void AddBundleToInstance(StoreBundle bundle)
		{
			AddOrUpdate(StoreBundles, bundle.BundleID, bundle, existing => existing.Update(bundle));
		}

		public void AddStoreOfferToInstance(StoreOffer offer)
		{
			AddOrUpdate(StoreOffers, offer.Alias, offer, existing => existing.Update(offer));
		}

		public void AddRibbonToInstance(StoreCoverRibbon ribbon)
		{
			AddOrUpdate(StoreCoverRibbons, ribbon.RibbonID, ribbon, existing => existing.Update(ribbon));
		}

		public void AddTrackToInstance(Soundtrack track)
		{
			AddOrUpdate(SoundTracks, track.TrackId, track, existing => existing.Update(track));
		}

		public void AddStringSetToInstance(StringSets stringSet)
		{
			AddOrUpdate(StringSetsStorage, stringSet.SetId, stringSet, existing => existing.Update(stringSet));
		}

		public void AddNetworkToInstance(NetworkInfo network)
		{
			AddOrUpdate(Networks, network.NetworkName, network, existing => existing.Update(network));
		}

		/// <summary>
		/// Keeping the stored object lets references held elsewhere, such as Picture progress
		/// inside a set, stay valid; the incoming item is dropped after Update. Example: with set
		/// version 3 stored and version 2 incoming, PictureSet.Update changes nothing. A null key
		/// throws.
		/// </summary>
		private static void AddOrUpdate<T>(Dictionary<string, T> d, string key, T item, System.Action<T> update)
		{
			T existing;
			if (d.TryGetValue(key, out existing))
				update(existing);
			else
				d.Add(key, item);
		}

		/// <summary>
		/// Drops the picture sets that never came from the content list (version 0, as shipped with
		/// the app), so only the catalogue builds the menu.
		/// </summary>
		public void RemovePreCompiledContentFromInstance()
		{
			// ToList copies the keys first, since removing from the dictionary while enumerating
			// it would throw.
			foreach (string alias in PictureSets.Where(pair => pair.Value.Version == 0).Select(pair => pair.Key).ToList())
			{
				PictureSets.Remove(alias);
			}
		}
		#endregion
	}
}
