/*
 * Keeps one shared instance, reached through Instance and created when the type loads, whose only
 * state is the settable deviceAppId string.
 */
using Foundation;
using UIKit;

namespace vallera
{
	public sealed class AppIdHandler
	{
		AppIdHandler () {
		}

		public string deviceAppId { get; set; }

		private static readonly AppIdHandler _instance = new AppIdHandler ();
		public static AppIdHandler Instance {
			get {
				return _instance;
			}
		}

	}
}
