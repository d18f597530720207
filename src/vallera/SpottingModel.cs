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
		/// Stores the spotting in the local database, then posts it to the spotting service and
		/// returns the answer.
		/// </summary>
		public async Task<string> SaveAndSyncDBAsync () {
			DatabaseHandler.Instance.SaveSpottingToDB (this);
			return await new NetworkHandler ().Post (JsonConvert.SerializeObject (this), Constants.Variables.BASEURL + Constants.Variables.SPOTTING);
		}
	}
}
