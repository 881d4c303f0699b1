/*
 * Describes a store banner that is parsed from JSON and can be written by the XML serializer. It
 * resolves its item IDs to trading items through Content lookups each time a property is read.
 * Update copies the incoming fields only when the incoming Version is higher, and it leaves
 * BannerID unchanged. Properties marked XmlIgnore are computed on read, so only the plain fields
 * are persisted.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using SimpleJSON;

namespace DLC
{
	public class StoreBanner 
	{
		public int Version = 0;
		public string BannerID = string.Empty;
		public string ItemID = string.Empty;
		public string ImageURL = string.Empty;
		public string OpenUrl = string.Empty;
		public Vector2 Size = new Vector2(0, 0);
	
		public bool ShowText = false;
		public Vector2 TextPosition = new Vector2(0, 0);
		public Color32 TextColor = Color.clear;
		public Vector2 TextFieldSize = new Vector2(0, 0);
		public int FontSize = 0;

		/// <summary>
		/// Serialized as an Intercepts element holding Item children; it stays an empty array when
		/// the JSON has no intercepts array.
		/// </summary>
		[XmlArray("Intercepts")]
		[XmlArrayItem("Item")]
		public string[] InterceptsIDs = {};

		public StoreBanner() { } // Needed for XML serializer
		public StoreBanner(JSONNode node) 
		{
			Version = node["version"].AsInt;

			BannerID = (string)node["banner_id"];
			ItemID = (string)node["item_id"];
			ImageURL = (string)node["image_url"];
			OpenUrl = (string)node["open_url"];
			Size = new Vector2(node["width"].AsInt, node["height"].AsInt);
			
			ShowText = node["show_text"].AsBool;
			TextPosition = new Vector2(node["text_position"]["left"].AsInt, node["text_position"]["bottom"].AsInt);
			// The color arrives as four 0–1 floats in RGBA order, and assigning it to Color32
			// scales each channel to a byte, so 1.0 becomes 255.
			TextColor = new Color(node["color"][0].AsFloat, node["color"][1].AsFloat, node["color"][2].AsFloat, node["color"][3].AsFloat);
			TextFieldSize = new Vector2(node["text_size"]["width"].AsInt, node["text_size"]["height"].AsInt);
			FontSize = node["text_size"]["font"].AsInt;

			JSONArray intercepts = node["intercepts"] as JSONArray;
			
			if (intercepts != null) 
			{
				InterceptsIDs = new string[intercepts.Count];
				
				int count = 0;
				foreach (JSONNode item in intercepts)
				{
					InterceptsIDs[count++] = (string)item;
				}
			}
		}

		/// <summary>
		/// Builds a fresh list on each read, with one Content lookup per stored ID, in the stored
		/// order.
		/// </summary>
		[XmlIgnore]
		public List<TradingItem> Intercepts
		{
			get
			{
				List<TradingItem> interceptList = new List<TradingItem>();
			
				foreach (string itemID in InterceptsIDs)
				{
					interceptList.Add(Content.GetTradingItemByItemID(itemID));
				}
				
				return interceptList;
			}
		}

		public bool CanIntercept(string id)
		{
			return (Intercepts.Contains(Content.GetTradingItemByItemID(id)));
		}

		[XmlIgnore]
		public string FullImageURL
		{
			get { return URLManager.AddPrefix(ImageURL); }
		}

		[XmlIgnore]
		public TradingItem TradingItem
		{
			get { return Content.GetTradingItemByItemID(ItemID);}

		}

		[XmlIgnore]
		public string Text
		{
			// Empty unless ShowText is set; otherwise the banner's trading item supplies its
			// localized price string.
			get { return (ShowText ? TradingItem.LocalizedCost : string.Empty); }
		}

		public void Update(StoreBanner banner)
		{
			// Only a strictly greater Version is applied; an equal one leaves every field as it
			// was.
			if (Version < banner.Version)
			{
				ItemID = banner.ItemID;
				ImageURL = banner.ImageURL;
				OpenUrl = banner.OpenUrl;
				Size = banner.Size;
			
				ShowText = banner.ShowText;
				TextPosition = banner.TextPosition;
				TextColor = banner.TextColor;
				TextFieldSize = banner.TextFieldSize;
				FontSize = banner.FontSize;

				InterceptsIDs = banner.InterceptsIDs;
				Version = banner.Version;
			}
		}
	};
}
