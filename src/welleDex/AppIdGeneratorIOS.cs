using UIKit;
using CoreGraphics;
using Foundation;

namespace welleDex
{
	/// <summary>
	/// Every property returns an empty string, so callers get no device data from this class.
	/// </summary>
	public class AppIdGeneratorIOS : vallera.IAppIdGenerator
	{
		public AppIdGeneratorIOS ()
		{

		}

		public string PhoneId { get { return ""; } }
		public string PhoneModel { get { return ""; } }
		public string OsVersion { get { return ""; } }
		public string Platform { get { return ""; } }
		public string GetUniqueId { get { return ""; } }
	}
}
