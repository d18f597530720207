using Google.Analytics;

namespace welleDex
{
	/// <summary>
	/// Sends a share or report event to analytics, labelled with the outcome of the last report.
	/// </summary>
	public class SocialShareHandler
	{
		public static bool lastReportCorrect;

		public void execute (string kind)
		{
			GAI.SharedInstance.DefaultTracker.Send (DictionaryBuilder.CreateEvent ("social", kind, lastReportCorrect.ToString (), null).Build ());
		}
	}
}
