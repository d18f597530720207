using System.Json;
using System.Threading.Tasks;

namespace vallera
{
	/// <summary>
	/// Posts JSON to one service address.
	/// </summary>
	public class RestService
	{
		string url;

		public RestService(string url)
		{
			this.url = url;
		}

		public Task<string> executePost(JsonObject json)
		{
			return new NetworkHandler().Post(json.ToString(), url);
		}
	}
}
