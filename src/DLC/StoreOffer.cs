/*
 * Describes a store offer parsed from JSON: its type, the trading item it sells, and the text and
 * button labels it shows. Update copies everything except Alias when the incoming Version is
 * higher.
 */
using SimpleJSON;
using System.Xml.Serialization;

namespace DLC
{
	public class StoreOffer 
	{
		public int Version = 0;
		public StoreOfferType Type;
		public string Alias = string.Empty;
		public string ItemID = string.Empty;
		public string Text = string.Empty;
		public string Button = string.Empty;
		public string PackageID = string.Empty;

		public StoreOffer() { } // Needed for XML serializer
		public StoreOffer(JSONNode node) 
		{
			Alias = (string)node["offer_id"];
			Version = node["version"].AsInt;
			// Enum.Parse needs the type string to match a StoreOfferType name exactly, case
			// included; unmatched text throws ArgumentException.
			Type = (StoreOfferType)System.Enum.Parse(typeof(StoreOfferType), (string)node["type"]);
			ItemID = (string)node["item_id"];
			PackageID = (string)node["package_id"];
			Text = (string)node["text"];
			Button = (string)node["button"];
		}

		[XmlIgnore]
		public TradingItem TradingItem
		{
			get { return Content.GetTradingItemByItemID(ItemID);}
		}

		[XmlIgnore]
		public PictureSet PictureSet
		{
			// Only the one offer type resolves a picture set from PackageID; every other type
			// yields null.
			get { return ((Type == StoreOfferType.UNLOCK_ACTIVE_PICTURE_VUNGLE) ? Content.GetPictureSet(PackageID) : null); }
		}

		public void Update(StoreOffer offer)
		{
			if (Version < offer.Version)
			{
				Type = offer.Type;
				ItemID = offer.ItemID;
				PackageID = offer.PackageID;
				Text = offer.Text;
				Button = offer.Button;
				Version = offer.Version;
			}
		}
	};
}
