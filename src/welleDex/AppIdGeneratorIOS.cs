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

		/// <summary>
		/// A new GUID; with usingPhoneId it is joined as prefix, PhoneId, GUID, suffix.
		/// </summary>
		public string GenerateAppId (bool usingPhoneId = false, string prefix = null, string suffix = null)
		{
			var id = System.Guid.NewGuid ().ToString ();
			if (usingPhoneId)
				id = prefix + PhoneId + id + suffix;
			return id;
		}

		public string PhoneId { get { return ""; } }
		public string PhoneModel { get { return ""; } }
		public string OsVersion { get { return ""; } }
		public string Platform { get { return ""; } }
		public string GetUniqueId { get { return ""; } }
	}
}
