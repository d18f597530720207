/*
 * JSON model of a login response; outside code can set every property but read none of them.
 */
using Newtonsoft.Json;

namespace vallera
{
	public class LoginResult
	{
		public LoginResult ()
		{
		}

		[JsonProperty("code")]
		public string responseResult { set; private get; }

		[JsonProperty("key")]
		public string userKey { set; private get; }

		[JsonProperty("type")]
		public string userType { set; private get; }

		public Notification notification { set; private get; }
	}
}
