/*
 * Groups string constants: the API base and ping addresses, endpoint paths, local folder names for
 * recordings and spottings, and device-type names.
 */
namespace vallera
{
	public static class Constants
	{
		public static class Variables
		{
			public const string BASEURL = "http://api.birdid.example/api/v11";
			public const string PINGURL = "http://api.birdid.example/ping/";
			/// <summary>
			/// These paths start with a slash, so they join directly onto BASEURL, which has no
			/// trailing slash.
			/// </summary>
			public const string RECOGNIZEURL = "/vallera";
			public const string USERURL = "/user";
			public const string AUTHORIZEURL = "/authorize";
			public const string LOGINURL = "/login";
			public const string REGISTERURL = "/register";
			public const string SPOTTING = "/spotting";
			public const string FILE_FOLDER_RECORDINGS = "vallerarecordings";
			public const string FILE_FOLDER_SPOTTINGS = "vallerasavings";
		}
		public static class DeviceType
		{
			public const string Android = "Android";
			public const string iOS = "iOS";
			public const string WindowsPhone = "WindowsPhone";
			public const string Windows = "Windows";
		}
	}
}
