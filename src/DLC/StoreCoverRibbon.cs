/*
 * Describes a colored cover ribbon image and its position, parsed from JSON and written by the XML
 * serializer; Update copies image, position and color only for a higher Version, and keeps
 * RibbonID.
 */
using SimpleJSON;
using System.Xml.Serialization;
using UnityEngine;

namespace DLC
{
	public class StoreCoverRibbon 
	{
		public int Version = 0;
		public string RibbonID = string.Empty;
		public string ImageURL = string.Empty;
		public Vector2 Position = new Vector2(0, 0);
		public Color32 RibbonColor = Color.white;

		public StoreCoverRibbon() { } // Needed for XML serializer
		public StoreCoverRibbon(JSONNode node) 
		{
			Version = node["version"].AsInt;
			
			RibbonID = (string)node["ribbon_id"];
			ImageURL = (string)node["image_url"];
			// Position takes the left and bottom integers of the position object as X and Y.
			Position = new Vector2(node["position"]["left"].AsInt, node["position"]["bottom"].AsInt);
			RibbonColor = new Color(node["color"][0].AsFloat, node["color"][1].AsFloat, node["color"][2].AsFloat, node["color"][3].AsFloat);
		}

		[XmlIgnore]
		public string FullImageURL
		{
			get { return URLManager.AddPrefix(ImageURL); }
		}

		public void Update(StoreCoverRibbon ribbon)
		{
			if (Version < ribbon.Version)
			{
				ImageURL = ribbon.ImageURL;
				Position = ribbon.Position;
				RibbonColor = ribbon.RibbonColor;
				Version = ribbon.Version;
			}
		}
	};
}
