using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace vallera
{
	/// <summary>
	/// A spotting as the spotting service takes it; Instance hands out new spotting ids.
	/// </summary>
	public class SpottingModel : Spotting
	{
		SpottingModel () {
		}

		public SpottingModel (string title, string description, string birdId, string recordingFile)
			: base (title, description, birdId, recordingFile) {
		}

		/// <summary>
		/// A stored spotting with new texts: its ids, recording file, time and position stay as stored.
		/// </summary>
		public SpottingModel (Spotting spotting, string title, string description, string birdId)
			: base (title, description, birdId, null) {
			Id = spotting.Id;
			spottingId = spotting.spottingId;
			recordingFile = spotting.recordingFile;
			registered = spotting.registered;
			latitude = spotting.latitude;
			longitude = spotting.longitude;
		}

		static readonly SpottingModel _instance = new SpottingModel ();
		public static SpottingModel Instance {
			get {
				return _instance;
			}
		}

		public string getNewGUId () {
			return Guid.NewGuid ().ToString ();
		}

		/// <summary>
		/// Stores a new spotting with its result in the local database (a stored one keeps its rows),
		/// then posts it to the spotting service and returns the answer.
		/// </summary>
		public async Task<string> SaveAndSyncDBAsync () {
			if (Id == 0)
				SpottingsHandler.Instance.SaveSpotting (this);
			return await new NetworkHandler ().Post (JsonConvert.SerializeObject (this), Constants.Variables.BASEURL + Constants.Variables.SPOTTING);
		}
	}
}
