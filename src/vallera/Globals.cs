using System;
using System.Collections.Generic;

namespace vallera
{
	/// <summary>
	/// App-wide values: the database handler, the service addresses and the profile lists.
	/// </summary>
	public sealed class Globals
	{
		Globals () {
		}

		static readonly Globals _instance = new Globals ();
		public static Globals Instance {
			get {
				return _instance;
			}
		}

		public readonly DatabaseHandler _handler = DatabaseHandler.Instance;

		/// <summary>
		/// Callers append "task=...&amp;...".
		/// </summary>
		public readonly string getDataAppUpdateURL = "http://api.birdid.example/data/?";
		public readonly string getdataServiceURL = "http://api.birdid.example/data/?";
		public readonly string getCollectResultURL = Constants.Variables.BASEURL + "/result";
		public readonly string getSaveSpottingResultURL = Constants.Variables.BASEURL + Constants.Variables.SPOTTING;
		public readonly string getSaveRecordingURL = Constants.Variables.BASEURL + "/recording";
		public readonly string getURLAppStoreLink = "http://api.birdid.example/appstore";

		/// <summary>
		/// The session id of this run of the app.
		/// </summary>
		public readonly string getuserapp_sid = Guid.NewGuid ().ToString ("N");
		public string PushDeviceToken { get; set; }

		public readonly List<AppStage> APPStages = new List<AppStage> { new AppStage ("2.1", "Release") };
		public readonly SelectList GenderList = new SelectList ();
		public readonly SelectList AgeList = new SelectList ();
	}

	/// <summary>
	/// The stage of the app versions containing vernumber.
	/// </summary>
	public class AppStage
	{
		public AppStage (string vernumber, string text) {
			this.vernumber = vernumber;
			this.text = text;
		}

		public string vernumber { get; set; }
		public string text { get; set; }
	}

	public class SelectList
	{
		public int SelectedIndex { get; set; }
	}
}
