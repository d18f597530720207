/*
 * JSON model for one image entry; only the path can be read from outside, through ImagePath.
 */
using Newtonsoft.Json;

namespace vallera
{
	public class Image
	{
		public Image ()
		{
		}

		[JsonProperty("imagePath")]
		public string imagePath{ set; private get;}

		[JsonIgnore]
		public string ImagePath { get { return imagePath; } }

		[JsonProperty("imageDescription")]
		public string imageDescription{ set; private get;}
	}
}
