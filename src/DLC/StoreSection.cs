using SimpleJSON;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DLC
{
	public class StoreSection : System.IComparable
	{
		public int Version = 0;
		public string SectionID = string.Empty;
		public string Name = string.Empty;
		[XmlAttribute]
		public bool AlwaysShowInFilter = false;
		public int OrderPriority = 0;
		public StoreSectionContentType ContentType = StoreSectionContentType.SET;

		[XmlArray("Content")]
		[XmlArrayItem("ContentItem")]
		public string[] ContentIDs;

		public StoreSection() { } // Needed for XML serializer

		public StoreSection(JSONNode node) 
		{
			Version = node["version"].AsInt;

			SectionID = (string)node["section_id"];
			Name = (string)node["name"];
			OrderPriority = node["order"].AsInt;
			AlwaysShowInFilter = node["ignore_filters"].AsBool;

			// Throws when "content_type" is not a StoreSectionContentType name.
			ContentType = (StoreSectionContentType)System.Enum.Parse(typeof(StoreSectionContentType), (string)node["content_type"]);

			// Sections must carry an "items" array, even an empty one.
			JSONArray items = node["items"] as JSONArray;
			
			ContentIDs = new string[items.Count];
			int count = 0;
			foreach (JSONNode item in items)
			{
				ContentIDs[count++] = (string)item;
			}
		}

		/// <summary>
		/// Used by the Section Comparison to return back an actual string when returning back a empty string for name.
		/// </summary>
		[XmlIgnore]
		public string ComparableName
		{
			get
			{
				return (string.IsNullOrEmpty(Name) ? string.Empty : Name);
			}
		}

		[XmlIgnore]
		public List<StoreBanner> Banners
		{
			get 
			{ 
				List<StoreBanner> banners = new List<StoreBanner>();

				if (ContentType == StoreSectionContentType.BANNER)
				{
					// Banners are especial classes that can be recognized by the ID alone, we just need to check that the Banner did exist
					// since we might have an outdated version with banners that do no longer exist on this StoreSection.
					foreach (string bannerID in ContentIDs)
					{
						StoreBanner banner = Content.GetBanner(bannerID);
						if (banner != null)
						{
							banners.Add(Content.GetBanner(bannerID));
						}
					}
				}

				return banners;
			}
		}
		
		/// <summary>
		/// Non-picture-set sections give an empty list; IDs are added without a null check, unlike
		/// Banners.
		/// </summary>
		[XmlIgnore]
		public List<PictureSet> PictureSets
		{
			get 
			{ 
				List<PictureSet> pictureSets = new List<PictureSet>();

				if (ContentType == StoreSectionContentType.SET)
				{
					foreach (string pictureSetID in ContentIDs)
					{
						pictureSets.Add(Content.GetPictureSet(pictureSetID));
					}
				}

				return pictureSets;
			}
		}

		[XmlIgnore]
		public string SectionUIObjectName
		{
			get { return "StoreSection " + SectionID; }
		}

		/// <summary>
		/// Sorts by OrderPriority descending, then by name ascending; for example priorities 5, 1,
		/// 3 order as 5, 3, 1.
		/// </summary>
		public int CompareTo(object obj) 
		{
			// A null argument sorts before this section.
			if (obj == null) return 1;
			
			StoreSection section = obj as StoreSection;
			if (section != null)
			{
				int orderPriority = this.OrderPriority.CompareTo(section.OrderPriority);
				if (orderPriority == 0)
					return (this.ComparableName.CompareTo(section.ComparableName));
				else
					return (0 - orderPriority);
			}
			else
				throw new System.ArgumentException("Object is not a Section");
		}

		/// <summary>
		/// Content IDs are swapped wholesale, and only for a strictly newer Version.
		/// </summary>
		public void Update(StoreSection section)
		{
			if (Version < section.Version)
			{
				SectionID = section.SectionID;
				Name = section.Name;
				AlwaysShowInFilter = section.AlwaysShowInFilter;
				OrderPriority = section.OrderPriority;
				ContentType = section.ContentType;
				ContentIDs = section.ContentIDs;
				Version = section.Version;
			}
		}
	}
}
