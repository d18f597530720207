namespace vallera
{
	public static class AppConstants
	{
		public const string APP_VERSION = "1.0";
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
