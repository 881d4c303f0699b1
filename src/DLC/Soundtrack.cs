/*
 * Holds one downloadable audio track's metadata, filled from a JSON node's filename, track_id,
 * url_location and filelength keys; Update overwrites every field from another instance with no
 * version check.
 */
using SimpleJSON;

namespace DLC
{
	public class Soundtrack 
	{
		public string TrackId = string.Empty;
		public string TrackUrl = string.Empty;
		public string FileName = string.Empty;
		public int TrackLength = 0;

		public Soundtrack() { }

		public Soundtrack(JSONNode node)
		{
			FileName = (string)node["filename"];
			TrackId = (string)node["track_id"];
			TrackUrl = (string)node["url_location"];
			TrackLength = node["filelength"].AsInt;
		}

		public void Update(Soundtrack Track)
		{
			FileName = Track.FileName;
			TrackId = Track.TrackId;
			TrackLength = Track.TrackLength;
			TrackUrl = Track.TrackUrl;
		}
	};
}
