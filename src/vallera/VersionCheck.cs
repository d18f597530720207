/*
 * Provides one shared instance with a private helper that downloads a URL and returns its body as
 * a string, giving up after 30 seconds.
 */
using System;
using UIKit;
using Foundation;
using Xamarin.InAppPurchase;
using System.Threading.Tasks;
using System.Net.Http;


namespace vallera
{
	public class VersionCheck
	{
		VersionCheck () {
		}

		/// <summary>
		/// Creates a fresh HttpClient on each call; errors and timeouts reach the caller as
		/// exceptions.
		/// </summary>
		private async Task<string> FetchUrl(string url) {
			using var http = new HttpClient ();
			http.Timeout = TimeSpan.FromSeconds(30);
			var stream = await http.GetStreamAsync (url).ConfigureAwait(true);
			using var reader = new System.IO.StreamReader (stream);

			return await reader.ReadToEndAsync ();
		}

		static readonly VersionCheck _instance = new VersionCheck ();
		public static VersionCheck Instance {
			get {
				return _instance;
			}
		}

	}
}
