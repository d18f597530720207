/*
 * Holds the user profile, loaded from the database user row when the shared instance is created,
 * and writes it back both locally and to a web service. SaveSettingsDB uploads the profile five
 * times, once per configured URL passed as frurl, and each upload is two GET requests.
 * SaveSettings clears stored spottings before it saves the profile row. User types are integer
 * codes, and EnableValleRaPlus relies on their order.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Foundation;
using UIKit;

namespace vallera
{
	public sealed class UserProfileHandler
	{
		/// <summary>
		/// Codes are free 0, trial 1, full 2, superuser 8 and admin 9; any other value is uploaded
		/// as "Free".
		/// </summary>
		public static int USERTYPE_TRIAL = 1;
		public static int USERTYPE_FREE = 0;
		public static int USERTYPE_FULL = 2;
		public static int USERTYPE_SUPERUSER = 8;
		public static int USERTYPE_ADMIN = 9;
		/// <summary>
		/// Settable only through the write-only properties below, and read here to save the profile
		/// and to format the expiry date and time.
		/// </summary>
		DateTime _userTypeDateTime;
		DateTime _trialStartDateTime;
		public const int CONST_TRIAL_DAYS = 2;
		public int listenCounter;
		public int listenThreshold;
		public const int MALE = 0;
		public const int FEMALE = 1;

		/// <summary>
		/// Runs during static initialisation of the instance, so the first use of Instance already
		/// reads the database through Globals.
		/// </summary>
		UserProfileHandler () {
			LoadSettings ();
		}

		/// <summary>
		/// Builds two GET URLs and fetches them one after the other; the second starts only after
		/// the first response has been read. Returns true whenever neither fetch throws, whatever
		/// the server sends back.
		/// </summary>
		private async Task<Boolean> UserProfileUpdateAsync(string bundleVersionString, string buildVersionString) {
			var fetchString = Globals.Instance.getDataAppUpdateURL +
				"task=updateuserprofileapi" +
				"&counter=" + startViewRecord +
				"&recordingcounter=" + recordLengthSeconds +
				"&gender=" + gender +
				"&age=" + age +
				"&listencounter=" + listenCounter +
				"&sid=" + Globals.Instance.getuserapp_sid +
				"&userid=" + WebUtility.UrlEncode(uniqueAppId) +
				"&appver=" + notUrlEncodedAPPVersion() + 
				"&stage=" + notUrlEncodedAPPStage();

			string usertype;
			if (userType == USERTYPE_TRIAL)
				usertype = "Trial";
			else if (userType == USERTYPE_FULL)
				usertype = "Full";
			else if (userType == USERTYPE_SUPERUSER)
				usertype = "Superuser";
			else if (userType == USERTYPE_ADMIN)
				usertype = "Admin";
			else usertype = "Free";

			// Zero-padded from the stored type time: day 5 and month 3 give "05-03-" followed by
			// the year, and 14:07:09 stays "14:07:09".
			var date = _userTypeDateTime.Day.ToString ("D2") + "-" + _userTypeDateTime.Month.ToString ("D2") + "-" + _userTypeDateTime.Year.ToString ();
			var time = _userTypeDateTime.Hour.ToString ("D2") + ":" + _userTypeDateTime.Minute.ToString ("D2") + ":" + _userTypeDateTime.Second.ToString ("D2");


			var fetchString2 = Globals.Instance.getDataAppUpdateURL +
				"task=updatesysuserprofileapi" +
				"&devid=" + WebUtility.UrlEncode(uniqueAppId) +
				"&username=" + WebUtility.UrlEncode(username) +
				"&email=" + WebUtility.UrlEncode(useremail) +
				"&usertype=" + usertype +
				"&trexpirydate=" + date +
				"&trexpirytime=" + time +
				"&frurl=" + WebUtility.UrlEncode(bundleVersionString) +
				"&frverstr=" + WebUtility.UrlEncode(buildVersionString) +
				"&pushdevicetoken=" + Globals.Instance.PushDeviceToken +
				"&sid=" + Globals.Instance.getuserapp_sid;

			var reader = new System.IO.StreamReader (await Globals.Instance._handler.FetchUrl(fetchString));
			var returnStr = reader.ReadToEnd ();

			reader.Dispose ();
			var reader2 = new System.IO.StreamReader (await Globals.Instance._handler.FetchUrl(fetchString2));
			var returnStr2 = reader2.ReadToEnd ();
			reader2.Dispose ();

			return true;
		}

		/// <summary>
		/// Joins the short version and the build number: "2.1" and "45" give "2.1.45". A missing
		/// value becomes an empty string.
		/// </summary>
		string notUrlEncodedAPPVersion() {
			NSBundle nsBundle = NSBundle.MainBundle;
			var bundleVersion = "" + nsBundle.BundleShortVersionString;
			var buildVersion = "" + nsBundle.InfoDictionary ["CFBundleVersion"];

			return bundleVersion + "." + buildVersion;
		}

		/// <summary>
		/// The last stage whose vernumber appears in the version string wins, so "2.1" matches
		/// "2.1.45". With no match the result is "Not defined".
		/// </summary>
		string notUrlEncodedAPPStage() {
			var APPStages = Globals.Instance.APPStages;
			var version = "Not defined";

			foreach (var item in APPStages) {
				if (notUrlEncodedAPPVersion ().Contains (item.vernumber))
					version = item.text;
			}

			return version;
		}

		public string username { get; set; }
		public string uniqueAppId { get; set; }
		public string useremail { get; set; }
		public int age { get; set; }
		public int gender { get; set; }
		public int startViewRecord { get; set; }
		public int recordLengthSeconds { get; set; }
		public int firstTimeStarted { get; set; }
		public int userType { get; set; }
		public DateTime userTypeDateTime { set { _userTypeDateTime = value; } }
		public DateTime trialStartDateTime { set { _trialStartDateTime = value; } }
		public string userKey { get; set; }
		public string storeTransactionIdentifier { get; set; }
		public Notification notification { get; set; }

		private static readonly UserProfileHandler _instance = new UserProfileHandler();
		public static UserProfileHandler Instance {
			get {
				return _instance;
			}
		}

		/// <summary>
		/// Awaits each upload in turn, so all ten requests run one at a time. Each pair of
		/// arguments fills frurl and frverstr.
		/// </summary>
		public async Task<Boolean> SaveSettingsDB() {
			await UserProfileUpdateAsync (Globals.Instance.getCollectResultURL, "getresulturl");
			await UserProfileUpdateAsync (Globals.Instance.getSaveSpottingResultURL, "savespottingsurl");
			await UserProfileUpdateAsync (Globals.Instance.getSaveRecordingURL, "saverecordingurl");
			await UserProfileUpdateAsync (Globals.Instance.getURLAppStoreLink, "getAppStoreLink");
			await UserProfileUpdateAsync (Globals.Instance.getdataServiceURL, "getdataServiceURL");

			return true;
		}

		/// <summary>
		/// CleanTable is async void and is not awaited, so spotting deletion may still be running
		/// when the profile is written.
		/// </summary>
		public void SaveSettings() {
			Globals.Instance._handler.CleanTable ();
			SaveUserProfile ();
		}

		/// <summary>
		/// Writes the profile into the user row and leaves the spottings and results alone.
		/// </summary>
		public void SaveUserProfile() {
			// Only 0 changes, to 1; any other value is kept.
			if (firstTimeStarted == 0) // First time started in this version!!!
				firstTimeStarted = 1;

			// Overwrites age and gender with the selected indexes of the picker lists before
			// saving.
			gender = Globals.Instance.GenderList.SelectedIndex;
			age = Globals.Instance.AgeList.SelectedIndex;

			// Update and then AddUser receive the same thirteen values in the same order.
			Globals.Instance._handler._db.Update (
				username, uniqueAppId, useremail, age, gender,
				startViewRecord, recordLengthSeconds, firstTimeStarted, userType,
				_userTypeDateTime, _trialStartDateTime, userKey, storeTransactionIdentifier);
				
			Globals.Instance._handler._db.AddUser (
				username, uniqueAppId, useremail, age, gender,
				startViewRecord, recordLengthSeconds, firstTimeStarted, userType,
				_userTypeDateTime, _trialStartDateTime, userKey, storeTransactionIdentifier);
		}

		/// <summary>
		/// Every field comes from the user row keyed by DatabaseHandler._user_id, and the two dates
		/// go through the write-only setters.
		/// </summary>
		private void LoadSettings() {
			username = Globals.Instance._handler._db.GetuserName(DatabaseHandler._user_id);
			uniqueAppId = Globals.Instance._handler._db.GetuniqueAppId(DatabaseHandler._user_id);
			useremail = Globals.Instance._handler._db.GetuserEmail(DatabaseHandler._user_id);
			age = Globals.Instance._handler._db.GetuserAge(DatabaseHandler._user_id);
			gender = Globals.Instance._handler._db.GetuserGender(DatabaseHandler._user_id);
			startViewRecord = Globals.Instance._handler._db.GetuserStartViewRecord(DatabaseHandler._user_id);
			recordLengthSeconds = Globals.Instance._handler._db.GetuserRecordLengthSeconds(DatabaseHandler._user_id);
			firstTimeStarted = Globals.Instance._handler._db.GetuserFirstTimeStarted(DatabaseHandler._user_id);
			userType = Globals.Instance._handler._db.GetuserUserType(DatabaseHandler._user_id);
			userTypeDateTime = Globals.Instance._handler._db.GetuserUserTypeDateTime(DatabaseHandler._user_id);
			trialStartDateTime = Globals.Instance._handler._db.GetuserTrialStartDateTime(DatabaseHandler._user_id);
			userKey = Globals.Instance._handler._db.GetuserKey(DatabaseHandler._user_id);
			storeTransactionIdentifier = Globals.Instance._handler._db.GetuserStoreTransactionIdentifier(DatabaseHandler._user_id);
		}

		/// <summary>
		/// Raises only free (0) or trial (1) to full; full, superuser and admin keep their type.
		/// </summary>
		public void EnableValleRaPlus() {
			if (userType < USERTYPE_FULL)
				SetUserType (USERTYPE_FULL);
		}

		/// <summary>
		/// Stamps the change in UTC, and the next profile upload sends that time as the expiry date
		/// and time.
		/// </summary>
		public void SetUserType(int type) {
			userType = type;	
			userTypeDateTime = DateTime.Now.ToUniversalTime();	
		}
	}
}
