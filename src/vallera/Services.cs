using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace vallera
{
	/// <summary>
	/// Files of the app: the documents folders, saved spottings and the shipped bird sounds.
	/// </summary>
	public static class Services
	{
		public static string _AppDocumentsDir {
			get { return Environment.GetFolderPath (Environment.SpecialFolder.Personal); }
		}

		public static string AppPath {
			get { return Directory.CreateDirectory (Path.Combine (_AppDocumentsDir, Constants.Variables.FILE_FOLDER_RECORDINGS)).FullName; }
		}

		/// <summary>
		/// The bird images shipped in the bundle.
		/// </summary>
		public static string ImagePath {
			get { return Path.Combine (AppContext.BaseDirectory, Settings.IMAGE_PATH.TrimEnd ('/')); }
		}

		public static string ImageDirectory {
			get { return ImagePath; }
		}

		/// <summary>
		/// Each file of the spottings folder holds one spotting as JSON; ordered by file name.
		/// </summary>
		public static List<Spotting> SpottingsFromFile ()
		{
			string dir = Path.Combine (_AppDocumentsDir, Constants.Variables.FILE_FOLDER_SPOTTINGS);
			if (!Directory.Exists (dir))
				return new List<Spotting> ();
			return Directory.GetFiles (dir).OrderBy (f => f).Select (f => JsonConvert.DeserializeObject<Spotting> (File.ReadAllText (f))).ToList ();
		}

		/// <summary>
		/// The bird's sound as stored in the bundle (encoded in the shipped product).
		/// </summary>
		public static byte[] getCastedBirdSound (string name)
		{
			return File.ReadAllBytes (Path.Combine (AppContext.BaseDirectory, Settings.AUDIO_PATH + name + ".wav"));
		}

		/// <summary>
		/// Hidden resource: no decoder here, the bytes are handed on as stored.
		/// </summary>
		public static byte[] decodeSoundBytes (byte[] snd)
		{
			return snd;
		}

		public static byte[] getBirdSound (string species)
		{
			return decodeSoundBytes (getCastedBirdSound (species));
		}

		public static bool deleteBird (string species)
		{
			return Delete (Path.Combine (AppPath, species + ".wav"));
		}

		public static bool deleteCastedBird (string species)
		{
			return Delete (Path.Combine (AppPath, species + ".casted"));
		}

		static bool Delete (string file)
		{
			if (!File.Exists (file))
				return false;
			File.Delete (file);
			return true;
		}
	}
}
