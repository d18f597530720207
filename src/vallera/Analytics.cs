using Foundation;
using UIKit;

namespace vallera
{
	/// <summary>
	/// Static helpers that report screen views and user events, so callers need no instance.
	/// </summary>
	public class Analytics
	{
		public Analytics ()
		{
		}

		public static void ShowScreen(string screenName)
		{
		}

		/// <summary>
		/// numUploads is passed along with the event so the statistics can relate the outcome to
		/// how many uploads were made.
		/// </summary>
		public static void NoBirdFound(int numUploads)
		{
		}

		public static void BirdFound(int numUploads)
		{
		}

		public static void PlaySound(string birdName)
		{
		}

		/// <summary>
		/// resultIndex identifies which entry in the result list was played, in addition to the
		/// bird name.
		/// </summary>
		public static void PlaySoundResult(string birdName, int resultIndex)
		{
		}

		public static void PlayOwnRecording()
		{
		}

		public static void UploadOfflineRecording()
		{
		}

		public static void ClickNotification(string notificationInfo)
		{
		}

		public static void ShowMenu()
		{
		}

		public static void ShowNotification()
		{
		}

		public static void HideNotification()
		{
		}

		public static void BuyValleRa()
		{
		}

		public static void BuyAcceptValleRa()
		{
		}

		public static void BuyCancelValleRa()
		{
		}

		public static void OfflineSave()
		{
		}

		public static void StartRecording()
		{
		}

		public static void StopRecording()
		{
		}

		public static void ShowBirdDetails(string birdName)
		{
		}

		public static void RegisterUser()
		{
		}

		public static void OfflineMode()
		{
		}

		/// <summary>
		/// isResultWrong tells whether the report says the shown result was incorrect.
		/// </summary>
		public static void ReportSend(bool isResultWrong)
		{
		}

		public static void ShowAlertNotListened()
		{
		}

		public static void ShowSpottingsOnMap()
		{
		}

		public static void ShowSpottingsInList()
		{
		}
	}
}
