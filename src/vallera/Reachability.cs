/*
 * Provides one shared instance with a private helper that downloads a URL's body as a string, with
 * a 30 second timeout.
 */
using System;
using UIKit;
using Foundation;
using Xamarin.InAppPurchase;
using System.Threading.Tasks;
using System.Net.Http;

namespace vallera
{
	public class Reachability
	{
		private bool lastConnectionValue;
		private const int LAST_CONNECTION_RETRY_TIMEOUT = 30;

		Reachability () {
		}

		private static readonly Reachability _instance = new Reachability ();
		public static Reachability Instance {
			get {
				return _instance;
			}
		}

		/// <summary>
		/// Creates a new HttpClient on each call. ConfigureAwait(true) resumes on the caller's
		/// context, and a timeout or an HTTP error status reaches the caller as an exception.
		/// </summary>
		private async Task<string> FetchUrl(string url) {
			using var http = new HttpClient ();
			http.Timeout = TimeSpan.FromSeconds(LAST_CONNECTION_RETRY_TIMEOUT);
			var stream = await http.GetStreamAsync (url).ConfigureAwait(true);
			using var reader = new System.IO.StreamReader (stream);

			return await reader.ReadToEndAsync ();
		}

	}
}
