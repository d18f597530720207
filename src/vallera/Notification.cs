/*
 * Notification data. The JSON keys title and icon map to text and base64image; force and clicked
 * are private fields.
 */
namespace vallera
{
	using Newtonsoft.Json;

	public class Notification
	{
		public string id;
		[JsonProperty("title")]
		public string text;
		[JsonProperty("icon")]
		public string base64image;

		public string type;
		public string url;
		public string datetime;

		public int timer;

		bool force;
		bool clicked;

		public bool autoshow;

		public Notification ()
		{
		}

		public Notification(string text, string icon, string url)
		{
		}
	}
}
