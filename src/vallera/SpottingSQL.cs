/*
 * Describes a spotting row that keeps its result as JSON text, its coordinates as strings and its
 * bird as an integer birdid. Each constructor fills only some of the fields.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace vallera {
	public class SpottingSQL
	{
		DateTime _registered;

		public SpottingSQL() {

		}

		public SpottingSQL(ResultItem result, string recordingFile) {
			resultItem = result;
			this.recordingFile = recordingFile;
		}

		/// <summary>
		/// Sets title, description, result and file; birdid, coordinates and registered keep their
		/// defaults.
		/// </summary>
		public SpottingSQL(string title, string description, string birdName, ResultItem result, string recordingFile) {
			this.description = description;
			this.title = title;
			resultItem = result;
			this.recordingFile = recordingFile;
		}

		[AutoIncrement, PrimaryKey]
		public int Id { get; set; }
		[MaxLength(25)]
		public string recordingFile { get; set; }
		public int birdid { get; set; }
		[MaxLength(255)]
		public string description { get; set; }
		[MaxLength(50)]
		public string title { get; set; }
		public DateTime registered { get { return _registered; } set { _registered = value; } }
		[MaxLength(25)]
		public string latitude { get; set; }
		[MaxLength(25)]
		public string longitude { get; set; }
		[MaxLength(255)]
		public string resultItemJson { get; set; }
		/// <summary>
		/// Not a column; resultItemJson is the text field that is stored.
		/// </summary>
		[Ignore]
		public ResultItem resultItem { get; set; }
	}
}
