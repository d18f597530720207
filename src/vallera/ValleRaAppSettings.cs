/*
 * Keeps one settings object, loaded from ValleRaAppSettings.json in the documents folder on first
 * access or created empty, and written back whole by Save.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace vallera
{
	/// <summary>
	/// The registered customer and the bird being recorded; Save() keeps them in the documents folder.
	/// </summary>
	public class ValleRaAppSettings
	{
		static ValleRaAppSettings instance;

		static string FilePath {
			get { return Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), "ValleRaAppSettings.json"); }
		}

		public static ValleRaAppSettings Instance {
			get {
				// Loaded once; the file is not read again after the first access.
				if (instance == null)
					instance = File.Exists (FilePath) ? JsonConvert.DeserializeObject<ValleRaAppSettings> (File.ReadAllText (FilePath)) : new ValleRaAppSettings ();
				return instance;
			}
		}

		public CustomerData Customer = new CustomerData ();
		public BirdData MyBird = new BirdData ();
		public string CurrentSessionId;
		public string RegisterDate;

		[JsonIgnore]
		public bool IsRegistered {
			// Computed from the customer's key, so JsonIgnore keeps it out of the saved file.
			get { return !String.IsNullOrEmpty (Customer.userKey); }
		}

		public void Save ()
		{
			// Serializes the public fields, so changes to Customer or MyBird last only once Save
			// has run.
			File.WriteAllText (FilePath, JsonConvert.SerializeObject (this));
		}

		public static string BaseImageDir (string name)
		{
			return Path.Combine (AppContext.BaseDirectory, Settings.IMAGE_PATH, name);
		}

		public class CustomerData
		{
			public string name, email, age, userKey, repairBirdName;
			public string gender = AppConstants.NO_GENDER;

			public void setRepairBirdName (string birdName)
			{
				repairBirdName = birdName;
			}
		}

		public class BirdData
		{
			public string species, sound;
			public int group;
		}
	}
}
