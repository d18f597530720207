/*
 * Sends Google Analytics hits through the shared default tracker. One method sends screen views,
 * and the rest send events that each fix a screen name, category and action, taking only a label
 * or value from the caller. Every hit first sets the screen name on the tracker itself, so that
 * name stays on the tracker until the next call replaces it. The class keeps no state of its own,
 * and all members are static.
 */
using Foundation;
using UIKit;
using Google.Analytics;

namespace vallera
{
	public class Analytics
	{
		public Analytics ()
		{
		}

		/// <summary>
		/// Label and value are optional per event: callers pass null where they have none, and int
		/// arguments widen to the long? value.
		/// </summary>
		static void Event(string screenName, string category, string action, string label, long? value)
		{
			var tracker = GAI.SharedInstance.DefaultTracker;
			tracker.Set (GaiConstants.ScreenName, screenName);
			tracker.Send (DictionaryBuilder.CreateEvent (category, action, label, value).Build ());
		}

		public static void ShowScreen(string screenName)
		{
			var tracker = GAI.SharedInstance.DefaultTracker;
			tracker.Set (GaiConstants.ScreenName, screenName);
			tracker.Send (DictionaryBuilder.CreateScreenView ().Build ());
		}

		public static void NoBirdFound(int numUploads)
		{
			// The upload count travels as the event value, not as the label.
			Event ("Record", "result", "no-bird-found", null, numUploads);
		}

		public static void BirdFound(int numUploads)
		{
			Event ("Record", "result", "bird-found", null, numUploads);
		}

		public static void PlaySound(string birdName)
		{
			Event ("Details Bird", "click", "play-bird-sound", birdName, null);
		}

		/// <summary>
		/// resultIndex is the zero-based table row of the result, so the first suggested bird
		/// reports 0.
		/// </summary>
		public static void PlaySoundResult(string birdName, int resultIndex)
		{
			Event ("Result", "click", "play-result-sound", birdName, resultIndex);
		}

		public static void PlayOwnRecording()
		{
			Event ("Result", "click", "play-own-recording", null, null);
		}

		public static void UploadOfflineRecording()
		{
			Event ("Spottings", "click", "upload-offline-recording", null, null);
		}

		public static void ClickNotification(string notificationInfo)
		{
			Event ("Notification", "click", "notification", notificationInfo, null);
		}

		public static void ShowMenu()
		{
			Event ("Menu", "click", "show-menu", null, null);
		}

		/// <summary>
		/// ShowNotification and HideNotification share the "notification" category and differ only
		/// in the action.
		/// </summary>
		public static void ShowNotification()
		{
			Event ("Notification", "notification", "show", null, null);
		}

		public static void HideNotification()
		{
			Event ("Notification", "notification", "hide", null, null);
		}

		public static void BuyValleRa()
		{
			Event ("Buy", "click", "buy-vallera-plus", null, null);
		}

		public static void BuyAcceptValleRa()
		{
			Event ("Buy", "click", "buy-accept", null, null);
		}

		public static void BuyCancelValleRa()
		{
			Event ("Buy", "click", "buy-cancel", null, null);
		}

		public static void OfflineSave()
		{
			Event ("Record", "click", "offline-save", null, null);
		}

		public static void StartRecording()
		{
			Event ("Record", "click", "start-recording", null, null);
		}

		public static void StopRecording()
		{
			Event ("Record", "click", "stop-recording", null, null);
		}

		public static void ShowBirdDetails(string birdName)
		{
			Event ("Details Bird", "click", "show-bird-details", birdName, null);
		}

		public static void RegisterUser()
		{
			Event ("Register", "click", "register-user", null, null);
		}

		public static void OfflineMode()
		{
			Event ("Record", "mode", "offline", null, null);
		}

		public static void ReportSend(bool isResultWrong)
		{
			// The boolean becomes the label: true sends "wrong", false sends "right".
			Event ("Report", "click", "report-send", isResultWrong ? "wrong" : "right", null);
		}

		public static void ShowAlertNotListened()
		{
			Event ("Result", "alert", "not-listened", null, null);
		}

		public static void ShowSpottingsOnMap()
		{
			Event ("Spottings", "click", "show-on-map", null, null);
		}

		public static void ShowSpottingsInList()
		{
			Event ("Spottings", "click", "show-in-list", null, null);
		}
	}
}
