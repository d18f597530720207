/*
 * Keeps the in-memory spotting list and mirrors changes to the database through
 * Globals.Instance._handler. ReloadSpottings rebuilds each spotting from stored rows, with its
 * result, result items and NBC items. It keeps only spottings with a numeric birdId, then sorts
 * them. SaveSpotting, DeleteSpotting and UpdateSpotting write through to storage. The
 * UpdateSpotting that takes text also saves and syncs through SpottingModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Foundation;
using UIKit;

namespace vallera
{
	public class SpottingsHandler
	{
		private static readonly SpottingsHandler _instance = new SpottingsHandler ();

		public Spottings spottings;

		public SpottingsHandler ()
		{
			spottings = new Spottings ();
			spottings.items = new List<Spotting> ();
		}

		public static SpottingsHandler Instance { 
			get { 
				return _instance; 
			}
		}

		/// <summary>
		/// Runs as async void, so the list fills while the caller carries on, and it is sorted only
		/// after every row has been read. Rows are added to whatever the list already holds.
		/// </summary>
		public async void ReloadSpottings()
		{
			var allrows = await Globals.Instance._handler._db.GetAllSpottings ();

			foreach (var item in allrows) {
				var queryresult = await Globals.Instance._handler._db.GetResult(item.result);

				Result res = new Result (queryresult.spottingId);
				res.quality = queryresult.quality;
				res.inView = queryresult.inView;
				res.message = queryresult.message;
				res.date = queryresult.date;
				res.latitude = queryresult.latitude;
				res.longitude = queryresult.longitude;
				res.altitude = queryresult.altitude;
				res.accuracy = queryresult.accuracy;

				// Result items are looked up by the stored result's Id, while NBC items below are
				// looked up by the spotting's result reference.
				var itemsFound = await Globals.Instance._handler._db.GetResultItems(queryresult.Id);
				foreach (var resultItem in itemsFound) {
					res.AddResultItem (new ResultItem (resultItem.birdId, resultItem.lat, resultItem.lon, resultItem.alt, resultItem.accuracy,
						resultItem.hits, resultItem.hitCounter, resultItem.timeStamp, resultItem.totalDuration, resultItem.hitMap));
				}

				itemsFound = await Globals.Instance._handler._db.GetNBCSResultItems(item.result);
				foreach (var resultItem in itemsFound) {
					res.AddNBCSResultItem (new ResultItemNBC (resultItem.birdId, resultItem.birdconfidence));
				}

				// The constructor's new spottingId and ".wav" file name are replaced by the stored
				// values just below.
				var itemRow = await Globals.Instance._handler._db.getSpottingItem (item.Id);
				var spottingItem = new Spotting (itemRow.title, itemRow.description, itemRow.birdId, itemRow.bestAudioClip);

				spottingItem.description = itemRow.description;

				spottingItem.result = res;
				spottingItem.spottingId = item.spottingId;
				spottingItem.recordingFile = item.recordingFile;
				spottingItem.birdId = item.birdId;
				spottingItem.registered = item.registered;
				spottingItem.saved = item.saved;
				spottingItem.Id = item.Id;
				spottingItem.collected = item.collected;
				spottingItem.latitude = item.latitude;
				spottingItem.longitude = item.longitude;

				spottingItem.result.speciesInArea = item.speciesInArea;

				// Keeps only birdIds of one to six digits: "42" stays, "1234567" and "abc" are
				// skipped, and a null birdId makes IsMatch throw.
				if (Regex.IsMatch (spottingItem.birdId, "^[0-9]{1,6}$"))
					spottings.items.Add (spottingItem);
			}

			// Puts the highest threerec first; ties fall back to the higher, auto-incremented Id,
			// so later rows lead.
			spottings.items = spottings.items.OrderByDescending(p => p.result.threerec).ThenByDescending(p => p.Id).ToList();
		}

		/// <summary>
		/// Stores the spotting row, then its result under the row's Id, which links them on reload.
		/// </summary>
		public void SaveSpotting(Spotting spotting)
		{
			spotting.Id = Globals.Instance._handler._db.SaveSpotting (spotting.spottingId, spotting.recordingFile, spotting.birdId,
				spotting.Title, spotting.description, spotting.registered, spotting.collected, 
				spotting.result.speciesInView, spotting.result.speciesInArea, spotting.latitude, spotting.longitude);
			spotting.result.spottingId = spotting.Id;
			Globals.Instance._handler.SaveResultToDB (spotting.result);
		}
	
		/// <summary>
		/// Removes the spotting from memory, then deletes its item row and spotting row by
		/// spottingId. Remove does nothing for a spotting that is not in the list.
		/// </summary>
		public void DeleteSpotting(Spotting spotting)
		{
			spottings.items.Remove(spotting);

			Globals.Instance._handler._db.DeleteSpottingItem (spotting.spottingId);
			Globals.Instance._handler._db.DeleteSpotting (spotting.spottingId);
		}

		public void AddSpotting(Spotting spotting)
		{
			spottings.items.Add (spotting);
		}

		public async void UpdateSpotting(Spotting spotting, string title, string description, string birdId)
		{
			// A null description becomes "" and a null birdId becomes "0" on the object and in the
			// database. The model receives the arguments as passed.
			spotting.Title = title;
			spotting.description = description == null ? "" : description;
			spotting.birdId = birdId == null ? "0" : birdId; 

			Globals.Instance._handler._db.UpdateSpotting (spotting.spottingId, title, spotting.description, spotting.birdId,
				spotting.collected, spotting.result.speciesInView, spotting.result.speciesInArea);

			SpottingModel spottingModel = new SpottingModel(spotting, title, description, birdId);
			await spottingModel.SaveAndSyncDBAsync();
		}

		/// <summary>
		/// Writes the spotting's current fields unchanged, with no null defaults and no model sync.
		/// </summary>
		public void UpdateSpotting(Spotting spotting)
		{
			Globals.Instance._handler._db.UpdateSpotting (spotting.spottingId, spotting.Title, spotting.description, spotting.birdId,
				spotting.collected, spotting.result.speciesInView, spotting.result.speciesInArea);
		}
	}
}
