/*
 * Describes a store bundle: a trading item plus the IDs of the items it contains, parsed from JSON
 * and written by the XML serializer. TradingItem and TradingItems resolve IDs through Content on
 * each read, and Update copies the incoming bundle only when its Version is higher.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DLC 
{
	public class StoreBundle
	{
		public int Version = 0;
		public string BundleID = string.Empty;
		public string TradingItemID = string.Empty;
		public bool SuppressAutoload = false;

		[XmlArray("Items")]
		[XmlArrayItem("Item")]
		public string[] ItemsID;

		public StoreBundle() { } // Needed for XML serializer.

		public StoreBundle(JSONNode node) 
		{
			Version = node["version"].AsInt;

			BundleID = (string)node["bundle_id"];
			SuppressAutoload = node["suppress_autoload"].AsBool;
			TradingItemID = (string)node["item_id"];

			// The items key is read as an array and copied in order, one string per entry.
			JSONArray items = node["items"] as JSONArray;
			
			ItemsID = new string[items.Count];
			int count = 0;
			foreach (JSONNode item in items)
			{
				ItemsID[count++] = (string)item;
			}
		}

		[XmlIgnore]
		public TradingItem TradingItem
		{
			get { return Content.GetTradingItemByItemID(TradingItemID);}
		}

		[XmlIgnore]
		public List<TradingItem> TradingItems
		{
			get 
			{ 
				List<TradingItem> tradingItems = new List<TradingItem>();

				foreach (string itemID in ItemsID)
				{
					tradingItems.Add(Content.GetTradingItemByItemID(itemID));
				}

				return tradingItems;
			}
		}

		public void Update(StoreBundle bundle)
		{
			// Copies the ItemsID array reference, so both bundles then share one array.
			if (Version < bundle.Version)
			{
				BundleID = bundle.BundleID;
				SuppressAutoload = bundle.SuppressAutoload;
				TradingItemID = bundle.TradingItemID;
				ItemsID = bundle.ItemsID;
				Version = bundle.Version;
			}
		}
	};
}
