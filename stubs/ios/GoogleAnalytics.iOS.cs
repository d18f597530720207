// Stands in for the GoogleAnalytics.iOS binding: every screen view and event sent is printed
// ("analytics: screen <name>", "analytics: event <category>/<action>/<label>").
using System;
using System.Collections.Generic;
using Foundation;

namespace GoogleAnalytics.iOS
{
	public interface IGAITracker
	{
		void Set (string parameterName, string value);
		void Send (NSDictionary parameters);
	}

	public class GAI
	{
		public static GAI SharedInstance { get; } = new GAI ();
		public IGAITracker DefaultTracker { get; } = new Tracker ();
		/// <summary>
		/// The tracking id is ignored in this stub and the single default tracker is returned,
		/// unlike the SDK, which returns a separate tracker for each tracking id.
		/// </summary>
		public IGAITracker GetTracker (string trackingId) => DefaultTracker;
	}

	public static class GAIConstants
	{
		public const string ScreenName = "&cd";
	}

	public class GAIDictionaryBuilder
	{
		readonly NSDictionary hit = new NSDictionary ();
		protected GAIDictionaryBuilder (params string [] fields) { for (int i = 0; i < fields.Length; i += 2) hit.Values [fields [i]] = fields [i + 1]; }
		public static GAIDictionaryBuilder CreateScreenView () => new GAIDictionaryBuilder ("&t", "screenview");
		public static GAIDictionaryBuilder CreateEvent (string category, string action, string label, long? value) =>
			new GAIDictionaryBuilder ("&t", "event", "&ec", category, "&ea", action, "&el", label, "&ev", "" + value);
		public NSDictionary Build () => hit;
	}

	// The tracker both analytics stand-ins share: fields set stay for later hits, as in the SDK.
	internal class Tracker : IGAITracker, Google.Analytics.ITracker
	{
		readonly Dictionary<string, string> fields = new Dictionary<string, string> ();

		public void Set (string parameterName, string value) { lock (fields) fields [parameterName] = value; }

		public void Send (NSDictionary parameters)
		{
			string F (string k) => parameters.Values.TryGetValue (k, out var v) && v != null ? "" + v : fields.GetValueOrDefault (k);
			lock (fields)
				Console.WriteLine (F ("&t") == "event" ? "analytics: event " + F ("&ec") + "/" + F ("&ea") + "/" + F ("&el") : "analytics: screen " + F ("&cd"));
		}
	}
}
