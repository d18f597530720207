/*
 * JSON model for one sound entry: setters are public for deserialization, but only the path can be
 * read, through AudioPath.
 */
using Newtonsoft.Json;

namespace vallera
{
	public class Audio
	{
		public Audio ()
		{
		}

		[JsonProperty("audioPath")]
		public string audioPath{ set; private get;}

		[JsonIgnore]
		public string AudioPath { get { return audioPath; } }

		[JsonProperty("audioDescription")]
		public string audioDescription{ set; private get;}

		[JsonProperty("audioType")]
		public string audioType { set; private get;}

	}
}
