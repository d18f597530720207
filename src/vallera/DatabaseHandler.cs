using System;
using Foundation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;

namespace vallera
{
	public partial class DatabaseHandler
	{
		SQLiteConnection conn;

		public DatabaseHandler () {
		}

		static readonly DatabaseHandler _instance = null;
		public static DatabaseHandler Instance {
			get {
				return _instance;
			}
		}

		/// <summary>
		/// For each spotting, deletes its result items, then its result, then the spotting row. It
		/// is async void, so callers cannot wait for it.
		/// </summary>
		public async void CleanTable() {
			var spottingsList = await _db.GetAllSpottings ();

			foreach (var item in spottingsList) {
				var result = item.result;
				var itemsFound = await _db.GetResult (result);

				_db.DeleteResultItems(itemsFound.Id);
				_db.DeleteResult(item.result);
				_db.DeleteSpotting(item.spottingId);
			}
		}

		public void CreateSpottingDB() {
		}

		public void SaveSpottingToDB(Spotting spottingItem) {
		}

		public void SaveResultToDB(Result result) {
		}

		public void DeleteSpottingFromDB(Spotting spottingItem) {
		}

		public void DeleteResultFromDB(Result result) {
		}
	}
}
