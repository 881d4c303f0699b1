/*
 * Holds a named set of key-value strings loaded from a JSON items array. Update merges another set
 * in: incoming keys overwrite matching entries, new keys are added, and keys missing from the
 * other set stay.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DLC
{
	public class StringSets 
	{
		public string SetId = string.Empty;
		public SerializableDictionary<string, string> Items = new SerializableDictionary<string, string>();
	
		public StringSets() { }

		public StringSets(JSONNode node) 
		{
			SetId = (string)node["set_id"];
			
			JSONArray items = node["items"] as JSONArray;

			foreach (JSONNode item in items)
			{
				string key = (string)item["key"];
				string value = (string)item["value"];

				Items.Add(key, value);
			}
		}
		
		public void Update(StringSets stringSet)
		{
			SetId = stringSet.SetId;
			
			foreach (KeyValuePair<string, string> element in stringSet.Items)
			{
				if (Items.ContainsKey(element.Key))
				{
					Items[element.Key] = element.Value;
				}
				else
				{
					Items.Add(element.Key, element.Value);
				}
			}
		}

	}
}
