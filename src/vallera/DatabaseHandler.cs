/*
 * Reads and writes spottings, results and result items through one SQLite-net connection taken
 * from _db, with one shared instance in Instance. SaveResultToDB writes a result row before its
 * items so the items can take its Id. DeleteResultFromDB removes items before their result.
 * CleanTable deletes every stored spotting along with its result and items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
			conn = _db.conn;
		}

		static readonly DatabaseHandler _instance = new DatabaseHandler ();
		public static DatabaseHandler Instance {
			get {
				return _instance;
			}
		}

		/// <summary>
		/// Runs as async void, so callers can't await it. Each spotting's result is looked up first
		/// to get the Id its items are deleted under.
		/// </summary>
		public async void CleanTable() {
			var spottingsList = await _db.GetAllSpottings ();

			foreach (var item in spottingsList) {
				var storedResult = await _db.GetResult (item.result);

				_db.DeleteResultItems(storedResult.Id);
				_db.DeleteResult(item.result);
				_db.DeleteSpotting(item.spottingId);
			}
		}

		public void CreateSpottingDB() {
			conn.CreateTable<Spotting> ();
			conn.CreateTable<Result> ();
			conn.CreateTable<ResultItem> ();
			conn.CreateTable<ResultItemNBC> ();
		}

		public void SaveSpottingToDB(Spotting spottingItem) {
			conn.Insert (spottingItem, typeof(Spotting));
		}

		/// <summary>
		/// Inserts a new result or updates a stored one, then its items and NBC items under its Id.
		/// </summary>
		public void SaveResultToDB(Result result) {
			SaveRow (result, result.Id);
			// Null item lists count as empty. NBC items go through the same loop as ResultItem
			// values, so both get resultId set before they are saved.
			foreach (ResultItem item in (result.items ?? new List<ResultItem> ()).Concat (result.nbcsItems ?? new List<ResultItemNBC> ())) {
				item.resultId = result.Id;
				SaveRow (item, item.Id);
			}
		}

		/// <summary>
		/// An Id of 0 marks a row that was never stored: Id 0 inserts a new row, and Id 5 updates
		/// row 5.
		/// </summary>
		void SaveRow(object row, int id) {
			if (id == 0)
				conn.Insert (row);
			else
				conn.Update (row);
		}

		public void DeleteSpottingFromDB(Spotting spottingItem) {
			conn.Delete<Spotting> (spottingItem.Id);
		}

		public void DeleteResultFromDB(Result result) {
			_db.DeleteResultItems (result.Id);
			conn.Delete<Result> (result.Id);
		}
	}
}
