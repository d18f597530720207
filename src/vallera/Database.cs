/*
 * Keeps the app's spottings and its one user profile in a local SQLite file through sqlite-net.
 * DatabaseHandler owns one Database, whose constructor opens the file and prepares the spotting
 * and user tables. The readers run synchronous queries and hand back finished tasks. A spotting is
 * two rows sharing one Id, a SpottingRow and a SpottingItem, written together by SaveSpotting and
 * deleted by spottingId through two separate calls. The profile is the User row whose Id comes
 * from _user_id: AddUser creates it, Update overwrites it, and the getters read it field by field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SQLite;

namespace vallera
{
	public partial class DatabaseHandler
	{
		/// <summary>
		/// The row of the user profile.
		/// </summary>
		public static int _user_id = 1;

		/// <summary>
		/// Created with each DatabaseHandler, so the file is opened and the tables prepared at that
		/// moment.
		/// </summary>
		public readonly Database _db = new Database ();

		public async Task<Stream> FetchUrl(string url) {
			// GetStreamAsync throws an HttpRequestException when the status is not a success, so
			// callers get no stream for error answers.
			return await new HttpClient ().GetStreamAsync (url);
		}
	}

	/// <summary>
	/// Data access over the app's database file (vallera.db3 in the documents folder). The readers
	/// finish at once; their tasks are already complete when returned.
	/// </summary>
	public class Database
	{
		/// <summary>
		/// Opening the connection creates vallera.db3 when it does not exist yet.
		/// </summary>
		public readonly SQLiteConnection conn = new SQLiteConnection (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), "vallera.db3"));

		public Database () {
			// CreateTable creates a missing table and adds columns a class has gained, keeping
			// stored rows.
			conn.CreateTable<SpottingRow> ();
			conn.CreateTable<SpottingItem> ();
			conn.CreateTable<User> ();
		}

		/// <summary>
		/// Each row's result is the Id of the Result stored under the row's Id, 0 when none.
		/// </summary>
		public Task<List<SpottingRow>> GetAllSpottings() {
			// One more Result query runs for each row, so the cost grows with the number of
			// spottings.
			var rows = conn.Table<SpottingRow> ().ToList ();
			foreach (var row in rows)
				row.result = conn.ExecuteScalar<int> ("SELECT Id FROM Result WHERE spottingId = ?", row.Id);
			return Task.FromResult (rows);
		}

		public Task<Result> GetResult(int id) {
			// Find gives null when no Result has this primary key.
			return Task.FromResult (conn.Find<Result> (id));
		}

		public Task<List<ResultItem>> GetResultItems(int resultId) {
			return Task.FromResult (conn.Table<ResultItem> ().Where (i => i.resultId == resultId).ToList ());
		}

		public Task<List<ResultItem>> GetNBCSResultItems(int resultId) {
			// Same filter on the ResultItemNBC table; the rows come back typed as ResultItem.
			return Task.FromResult (conn.Table<ResultItemNBC> ().Where (i => i.resultId == resultId).ToList<ResultItem> ());
		}

		public Task<SpottingItem> getSpottingItem(int id) {
			// The id is the SpottingRow Id the item was saved under; null when there is no such
			// item.
			return Task.FromResult (conn.Find<SpottingItem> (id));
		}

		public void DeleteResultItems(int resultId) {
			// Both item tables are cleared, so neither kind of item is left behind for the result.
			conn.Table<ResultItem> ().Delete (i => i.resultId == resultId);
			conn.Table<ResultItemNBC> ().Delete (i => i.resultId == resultId);
		}

		public void DeleteResult(int id) {
			conn.Delete<Result> (id);
		}

		public void DeleteSpotting(string spottingId) {
			// Matches the spottingId text, not the Id, so every row carrying it goes; the
			// SpottingItem rows need DeleteSpottingItem too.
			conn.Table<SpottingRow> ().Delete (s => s.spottingId == spottingId);
		}

		public void DeleteSpottingItem(string spottingId) {
			conn.Table<SpottingItem> ().Delete (s => s.spottingId == spottingId);
		}

		/// <summary>
		/// Adds the spotting row and its item row under the same Id, and returns that Id.
		/// </summary>
		public int SaveSpotting(string spottingId, string recordingFile, string birdId, string title, string description,
			DateTimeOffset registered, bool collected, int speciesInView, int speciesInArea, double latitude, double longitude) {
			// Every row written here has saved set, and the recording file is also the item's best
			// audio clip.
			var row = new SpottingRow { spottingId = spottingId, recordingFile = recordingFile, birdId = birdId, registered = registered,
				collected = collected, saved = true, speciesInView = speciesInView, speciesInArea = speciesInArea, latitude = latitude, longitude = longitude };
			// Insert fills row.Id from the autoincrement key, so the item can only be built after
			// it; after a highest Id of 4, both rows get 5.
			conn.Insert (row);
			conn.Insert (new SpottingItem { Id = row.Id, spottingId = spottingId, title = title, description = description,
				birdId = birdId, bestAudioClip = recordingFile });
			return row.Id;
		}

		public void UpdateSpotting(string spottingId, string title, string description, string birdId, bool collected,
			int speciesInView, int speciesInArea) {
			// Rows are found by spottingId; recording file, time and position stay as stored, and
			// birdId goes into both tables.
			conn.Execute ("UPDATE SpottingRow SET birdId = ?, collected = ?, speciesInView = ?, speciesInArea = ? WHERE spottingId = ?",
				birdId, collected, speciesInView, speciesInArea, spottingId);
			conn.Execute ("UPDATE SpottingItem SET title = ?, description = ?, birdId = ? WHERE spottingId = ?",
				title, description, birdId, spottingId);
		}

		/// <summary>
		/// Writes the profile into the user row; nothing happens while there is none.
		/// </summary>
		public int Update(string username, string uniqueAppId, string useremail, int age, int gender, int startViewRecord,
			int recordLengthSeconds, int firstTimeStarted, int userType, DateTime userTypeDateTime, DateTime trialStartDateTime,
			string userKey, string storeTransactionIdentifier) {
			// Writes every column of the row with Id _user_id and returns the count of changed
			// rows, 1 or 0.
			return conn.Update (new User (username, uniqueAppId, useremail, age, gender, startViewRecord, recordLengthSeconds,
				firstTimeStarted, userType, userTypeDateTime, trialStartDateTime, userKey, storeTransactionIdentifier));
		}

		/// <summary>
		/// Adds the user row when there is none yet.
		/// </summary>
		public int AddUser(string username, string uniqueAppId, string useremail, int age, int gender, int startViewRecord,
			int recordLengthSeconds, int firstTimeStarted, int userType, DateTime userTypeDateTime, DateTime trialStartDateTime,
			string userKey, string storeTransactionIdentifier) {
			// OR IGNORE leaves a stored row with this Id unchanged and then returns 0.
			return conn.Insert (new User (username, uniqueAppId, useremail, age, gender, startViewRecord, recordLengthSeconds,
				firstTimeStarted, userType, userTypeDateTime, trialStartDateTime, userKey, storeTransactionIdentifier), "OR IGNORE");
		}

		User GetUser(int id) {
			// A missing row gives an empty User, so getters return null texts, 0 and
			// DateTime.MinValue instead of failing.
			return conn.Find<User> (id) ?? new User ();
		}

		/// <summary>
		/// Each getter reads the whole row again, one query per field.
		/// </summary>
		public string GetuserName(int id) { return GetUser (id).username; }
		public string GetuniqueAppId(int id) { return GetUser (id).uniqueAppId; }
		public string GetuserEmail(int id) { return GetUser (id).useremail; }
		public int GetuserAge(int id) { return GetUser (id).age; }
		public int GetuserGender(int id) { return GetUser (id).gender; }
		public int GetuserStartViewRecord(int id) { return GetUser (id).startViewRecord; }
		public int GetuserRecordLengthSeconds(int id) { return GetUser (id).recordLengthSeconds; }
		public int GetuserFirstTimeStarted(int id) { return GetUser (id).firstTimeStarted; }
		public int GetuserUserType(int id) { return GetUser (id).userType; }
		public DateTime GetuserUserTypeDateTime(int id) { return GetUser (id).userTypeDateTime; }
		public DateTime GetuserTrialStartDateTime(int id) { return GetUser (id).trialStartDateTime; }
		public string GetuserKey(int id) { return GetUser (id).userKey; }
		public string GetuserStoreTransactionIdentifier(int id) { return GetUser (id).storeTransactionIdentifier; }
	}

	/// <summary>
	/// A spotting in the list; result is filled on reading.
	/// </summary>
	public class SpottingRow
	{
		/// <summary>
		/// sqlite-net sets this after Insert; SpottingItem reuses the value.
		/// </summary>
		[AutoIncrement, PrimaryKey]
		public int Id { get; set; }
		public string spottingId { get; set; }
		public string recordingFile { get; set; }
		public string birdId { get; set; }
		public DateTimeOffset registered { get; set; }
		public bool collected { get; set; }
		public bool saved { get; set; }
		public int speciesInView { get; set; }
		public int speciesInArea { get; set; }
		public double latitude { get; set; }
		public double longitude { get; set; }
		/// <summary>
		/// Not stored; GetAllSpottings fills it on each read.
		/// </summary>
		[Ignore]
		public int result { get; set; }
	}

	/// <summary>
	/// The texts of a spotting, under the Id of its SpottingRow.
	/// </summary>
	public class SpottingItem
	{
		/// <summary>
		/// No autoincrement: the Id is copied from the SpottingRow.
		/// </summary>
		[PrimaryKey]
		public int Id { get; set; }
		public string spottingId { get; set; }
		public string title { get; set; }
		public string description { get; set; }
		public string birdId { get; set; }
		public string bestAudioClip { get; set; }
	}

	public class User
	{
		/// <summary>
		/// sqlite-net builds the rows it reads through this constructor; such a User starts with Id
		/// 0.
		/// </summary>
		public User () {
		}

		public User(string username, string uniqueAppId, string useremail, int age, int gender, int startViewRecord,
			int recordLengthSeconds, int firstTimeStarted, int userType, DateTime userTypeDateTime, DateTime trialStartDateTime,
			string userKey, string storeTransactionIdentifier) {
			// Read when the object is built, so every User made this way targets the same row.
			Id = DatabaseHandler._user_id;
			this.username = username;
			this.uniqueAppId = uniqueAppId;
			this.useremail = useremail;
			this.age = age;
			this.gender = gender;
			this.startViewRecord = startViewRecord;
			this.recordLengthSeconds = recordLengthSeconds;
			this.firstTimeStarted = firstTimeStarted;
			this.userType = userType;
			this.userTypeDateTime = userTypeDateTime;
			this.trialStartDateTime = trialStartDateTime;
			this.userKey = userKey;
			this.storeTransactionIdentifier = storeTransactionIdentifier;
		}

		[PrimaryKey]
		public int Id { get; set; }
		public string username { get; set; }
		public string uniqueAppId { get; set; }
		public string useremail { get; set; }
		public int age { get; set; }
		public int gender { get; set; }
		public int startViewRecord { get; set; }
		public int recordLengthSeconds { get; set; }
		public int firstTimeStarted { get; set; }
		public int userType { get; set; }
		public DateTime userTypeDateTime { get; set; }
		public DateTime trialStartDateTime { get; set; }
		public string userKey { get; set; }
		public string storeTransactionIdentifier { get; set; }
	}
}
