namespace vallera
{
	public static class AppConstants
	{
		// The version that Info.plist gives, as the data service receives it.
		public static readonly string APP_VERSION = Foundation.NSBundle.MainBundle.BundleShortVersionString;
		public const string NO_GENDER = "";
		public const int NUMBER_BIRDS_GROUP = 4;
		public const string IMAGE_EXTENSION = ".png";
		public const string CLASS_SPOTTINGS_VIEW_CONTROLLER = "SpottingsViewController";

		public enum SpottingStates
		{
			NoSpottings
		}
	}
}
