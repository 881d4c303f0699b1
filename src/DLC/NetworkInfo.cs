/*
 * One network from the content list, stored in Content.Networks under its name, so Update rewrites
 * an equal value.
 */
using SimpleJSON;

namespace DLC
{
	public class NetworkInfo
	{
		public string NetworkName = string.Empty;

		public NetworkInfo() { } // Needed for XML serializer

		public NetworkInfo(JSONNode node)
		{
			NetworkName = (string)node["network_name"];
		}

		public void Update(NetworkInfo network)
		{
			NetworkName = network.NetworkName;
		}
	}
}
