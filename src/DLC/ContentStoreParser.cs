/*
 * Merges a store JSON document into an existing Content model. Parse reads ten top-level arrays in
 * a fixed order. Each private parse method follows the same pattern: build one item per array
 * element, pass it to the model's matching Add method, record its ID, then remove from the model's
 * collection every entry whose key was absent from that array. After a parse, the model's keys
 * therefore match the JSON, while how an item merges with an existing entry is left to the Add
 * methods. Nothing is caught here, so an exception in one step leaves the earlier steps applied
 * and skips the later ones.
 */
using SimpleJSON;

using System.Collections.Generic;
using System.Linq;


namespace DLC
{
    namespace Marshalling
    {

        public static class ContentStoreParser
        {

            /// <summary>
            /// Top-level JSON keys read by Parse, each expected to hold an array of entries.
            /// </summary>
            public const string KEY_SECTIONS = "sections";

            public const string KEY_TRADING_ITEMS = "trading_items";
            public const string KEY_BUNDLES = "bundles";
            public const string KEY_BANNERS = "banners";
            public const string KEY_PICTURE_SETS = "picture_sets";
            public const string KEY_TRACKS = "soundtracks";
            public const string KEY_RIBBONS = "ribbons";
            public const string KEY_OFFERS = "offers";


            public const string KEY_DATE_FRAME = "timeframe";
            public const string KEY_VISIBILITY_DATE_FRAME = "visibility_timeframe";
            public const string KEY_FREE_DATE_FRAME = "free_timeframe";
            public const string KEY_SUPPRESS_STATUS_PAID = "suppress_paid_status";
            public const string KEY_HIDE_LOCKED = "hide_locked";
            public const string KEY_SHOW_LOCK_ICON = "show_lock_icon";

            public const string KEY_STRING_SETS = "string_sets";
            public const string KEY_NETWORKS = "networks";

			
			/// <summary>
			/// Returns the same object it was given, after changing it in place. ContentLoader
			/// passes Content.Instance, so the live model is updated directly.
			/// </summary>
			public static Content Parse(string jsonString, Content newContentModel)
			{
                JSONNode loadedStore = JSON.Parse(jsonString);

                parseStoreSection(loadedStore, newContentModel);
                parseStoreBanners(loadedStore, newContentModel);
                parseTradingItems(loadedStore, newContentModel);
                parseBundles(loadedStore, newContentModel);
                parseOffers(loadedStore, newContentModel);
                parseRibbons(loadedStore, newContentModel);
                parsePictureSets(loadedStore, newContentModel);
                parseTracks(loadedStore, newContentModel);
                parseStringSets(loadedStore, newContentModel);
                parseNetworks(loadedStore, newContentModel);

                return newContentModel;
			}


            private static void parseStringSets(JSONNode contentStoreModel, Content newContentModel)
            {

                var arrayStringSets = contentStoreModel[KEY_STRING_SETS].AsArray;
                var processedKeys = new Dictionary<string, StringSets>();
                foreach (JSONNode loadedSets in arrayStringSets)
                {
                    var tempItem = new StringSets(loadedSets);
                    // String sets are keyed by SetId. A repeated SetId makes Dictionary.Add throw
                    // ArgumentException, which ends the whole Parse.
                    processedKeys.Add(tempItem.SetId, tempItem);
                    newContentModel.AddStringSetToInstance(tempItem);
                }

                // ToList takes a snapshot, because removing from StringSetsStorage while
                // enumerating it directly would throw InvalidOperationException.
                var persistensKeysCopy = newContentModel.StringSetsStorage.ToList();

                foreach (var item in persistensKeysCopy)
                {
                    // Example: the model holds sets a and b, and the JSON lists b and c. Then c is
                    // added, b is passed to AddStringSetToInstance again, and a is removed here.
                    if (!processedKeys.ContainsKey(item.Key))
                    {
                        newContentModel.StringSetsStorage.Remove(item.Key);
                    }
                }

            }



            private static void parseTracks(JSONNode contentStoreModel, Content newContentModel)
            {

                // An empty soundtracks array leaves processedKeys empty, so every stored track is
                // removed below.
                var arrayTracks = contentStoreModel[KEY_TRACKS].AsArray;
                var processedKeys = new Dictionary<string, Soundtrack>();
                foreach (JSONNode loadedTrack in arrayTracks)
                {
                    var tempItem = new Soundtrack(loadedTrack);
                    // Tracks are keyed by TrackId, and a duplicate ID throws just as in the other
                    // steps.
                    processedKeys.Add(tempItem.TrackId, tempItem);
                    newContentModel.AddTrackToInstance(tempItem);
                }

                var persistensKeysCopy = newContentModel.SoundTracks.ToList();

                foreach (var item in persistensKeysCopy)
                {
                    if (!processedKeys.ContainsKey(item.Key))
                    {
                        // Prunes SoundTracks down to the track IDs seen in this document.
                        newContentModel.SoundTracks.Remove(item.Key);
                    }
                }

            }

            private static void parseNetworks(JSONNode contentStoreModel, Content newContentModel)
            {

                // Networks are matched by NetworkName rather than by a separate ID field.
                var arrayNetworks = contentStoreModel[KEY_NETWORKS].AsArray;
                var processedKeys = new Dictionary<string, NetworkInfo>();
                foreach (JSONNode network in arrayNetworks)
                {
                    var tempItem = new NetworkInfo(network);
                    processedKeys.Add(tempItem.NetworkName, tempItem);
                    newContentModel.AddNetworkToInstance(tempItem);
                }

                // Snapshot of Networks, so entries can be removed during the loop below.
                var persistensKeysCopy = newContentModel.Networks.ToList();

                foreach (var item in persistensKeysCopy)
                {
                    if (!processedKeys.ContainsKey(item.Key))
                    {
                        newContentModel.Networks.Remove(item.Key);
                    }
                }

            }


            private static void parsePictureSets(JSONNode contentStoreModel, Content newContentModel)
            {

                var arrayPictureSets = contentStoreModel[KEY_PICTURE_SETS].AsArray;
                var processedKeys = new Dictionary<string, PictureSet>();
                foreach (JSONNode loadedPictureSet in arrayPictureSets)
                {
                    var tempItem = new PictureSet(loadedPictureSet);
                    // Picture sets are keyed by Alias, the value ContentLoader stores as the
                    // 'alias' parameter on archive downloads.
                    processedKeys.Add(tempItem.Alias, tempItem);
                    newContentModel.AddPictureSetToInstance(tempItem);
                }

                var persistensKeysCopy = newContentModel.PictureSets.ToList();

                foreach (var item in persistensKeysCopy)
                {
                    if (!processedKeys.ContainsKey(item.Key))
                    {
                        // A set missing from the JSON is dropped from PictureSets. Its files on
                        // disk are not touched here.
                        newContentModel.PictureSets.Remove(item.Key);
                    }
                }

            }


            private static void parseRibbons(JSONNode contentStoreModel, Content newContentModel)
            {
                var arrayRibbons = contentStoreModel[KEY_RIBBONS].AsArray;
                var processedKeys = new Dictionary<string, StoreCoverRibbon>();
                foreach (JSONNode loadedRibbon in arrayRibbons)
                {
                    var tempItem = new StoreCoverRibbon(loadedRibbon);
                    // Ribbons are keyed by RibbonID and pruned from StoreCoverRibbons.
                    processedKeys.Add(tempItem.RibbonID, tempItem);
                    newContentModel.AddRibbonToInstance(tempItem);
                }

                var oldKeys = newContentModel.StoreCoverRibbons.ToList();

                foreach (var item in oldKeys)
                {
                    if (!processedKeys.ContainsKey(item.Key))
                    {
                        newContentModel.StoreCoverRibbons.Remove(item.Key);
                    }
                }


            }

            private static void parseOffers(JSONNode contentStoreModel, Content newContentModel)
            {
                var arrayOffers = contentStoreModel[KEY_OFFERS].AsArray;
                var processedKeys = new Dictionary<string, StoreOffer>();
                foreach (JSONNode loadedOffer in arrayOffers)
                {
                    var tempItem = new StoreOffer(loadedOffer);
                    // Offers are also keyed by Alias but live in their own StoreOffers collection,
                    // so offers and picture sets never prune each other.
                    processedKeys.Add(tempItem.Alias, tempItem);
                    newContentModel.AddStoreOfferToInstance(tempItem);
                }

                var persistensKeys = newContentModel.StoreOffers.ToList();

                foreach (var item in persistensKeys)
                {
                    if (!processedKeys.ContainsKey(item.Key))
                    {
                        newContentModel.StoreOffers.Remove(item.Key);
                    }
                }

            }

            private static void parseBundles(JSONNode contentStoreModel, Content newContentModel)
            {

                var arrayBundles = contentStoreModel[KEY_BUNDLES].AsArray;
                var processedKeys = new Dictionary<string, StoreBundle>();
                foreach (JSONNode loadedBundle in arrayBundles)
                {
                    var tempItem = new StoreBundle(loadedBundle);
                    // Bundles are keyed by BundleID and follow the same add-then-prune steps.
                    processedKeys.Add(tempItem.BundleID, tempItem);
                    newContentModel.AddBundleToInstance(tempItem);
                }

                var persistensKeysCopy = newContentModel.StoreBundles.ToList();

                foreach (var item in persistensKeysCopy)
                {
                    if (!processedKeys.ContainsKey(item.Key))
                    {
                        newContentModel.StoreBundles.Remove(item.Key);
                    }
                }

            }


            /// <summary>
            /// Parses the store section details from JSON and inserts it into the Content-model.
            /// </summary>
            /// <param name="contentStoreModel">Content store model.</param>
            /// <param name="newContentModel">New content model.</param>
            private static void parseStoreSection(JSONNode contentStoreModel, Content newContentModel)
            {
                var array = contentStoreModel[KEY_SECTIONS].AsArray;
                var processedKeys = new Dictionary<string, StoreSection>();
                foreach (JSONNode loadedSection in array)
                {
                    var tempItem = new StoreSection(loadedSection);
                    // Sections are keyed by SectionID; this step runs first in Parse.
                    processedKeys.Add(tempItem.SectionID, tempItem);
                    newContentModel.AddSectionToInstance(tempItem);
                }

                var persistensKeys = newContentModel.StoreSections.ToList();

                foreach (var item in persistensKeys)
                {
                    if (!processedKeys.ContainsKey(item.Key))
                    {
                        newContentModel.StoreSections.Remove(item.Key);
                    }
                }



            }


            /// <summary>
            /// Parses the trading item from JSON and inserts it into the Content-model.
            /// </summary>
            /// <param name="contentStoreModel">Content store model.</param>
            /// <param name="newContentModel">New content model.</param>
            private static void parseTradingItems(JSONNode contentStoreModel, Content newContentModel)
            {
                var array = contentStoreModel[KEY_TRADING_ITEMS].AsArray;
                var processedKeys = new Dictionary<string, TradingItem>();
                foreach (JSONNode loadedTradingItem in array)
                {
                    var tempItem = new TradingItem(loadedTradingItem);
                    processedKeys.Add(tempItem.ItemID, tempItem);
                    // processedKeys takes its ID from tempItem, while the model receives a second
                    // TradingItem built from the same node.
                    newContentModel.AddTradingItemToInstance(new TradingItem(loadedTradingItem));
                }

                var persistensKeys = newContentModel.TradingItems.ToList();

                foreach (var item in persistensKeys)
                {
                    if (!processedKeys.ContainsKey(item.Key))
                    {
                        // Trading items absent from the JSON are removed from TradingItems by
                        // their ItemID.
                        newContentModel.TradingItems.Remove(item.Key);
                    }
                }

            }


            private static void parseStoreBanners(JSONNode contentStoreModel, Content newContentModel)
            {

                var array = contentStoreModel[KEY_BANNERS].AsArray;
                var processedKeys = new Dictionary<string, StoreBanner>();
                foreach (JSONNode bannerLoaded in array)
                {

                    var tempItem = new StoreBanner(bannerLoaded);
                    // Banners are keyed by BannerID.
                    processedKeys.Add(tempItem.BannerID, tempItem);
                    newContentModel.AddBannerToInstance(tempItem);
                }
                var persistensKeysCopy = newContentModel.StoreBanners.ToList();

                foreach (var item in persistensKeysCopy)
                {
                    if (!processedKeys.ContainsKey(item.Key))
                    {
                        // ContentLoader reads StoreBanners after Parse to request images, so a
                        // banner removed here is not downloaded.
                        newContentModel.StoreBanners.Remove(item.Key);
                    }
                }

            }

        }
    }
}
