// Stands in for the Google.Analytics binding: prints each screen view and event through the tracker and hit builder
// of the GoogleAnalytics.iOS stand-in.
using Foundation;

namespace Google.Analytics
{
	public interface ITracker
	{
		void Set (string parameterName, string value);
		void Send (NSDictionary parameters);
	}

	public class GAI
	{
		public static GAI SharedInstance { get; } = new GAI ();
		public ITracker DefaultTracker => (ITracker) GoogleAnalytics.iOS.GAI.SharedInstance.DefaultTracker;
	}

	public static class GaiConstants
	{
		public const string ScreenName = GoogleAnalytics.iOS.GAIConstants.ScreenName;
	}

	public class DictionaryBuilder : GoogleAnalytics.iOS.GAIDictionaryBuilder
	{
		DictionaryBuilder () { }
	}
}
