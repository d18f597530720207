/*
 * Models one recorded spotting as a SQLite-net row. Scalar fields map to columns, while the linked
 * Result and the map coordinate are kept out of the table.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace vallera
{	
	public class Spotting
	{
		private string title;

		public Spotting () {
		}

		/// <summary>
		/// Builds a new, unsaved spotting: Id 0, a fresh spottingId, ".wav" appended to the file
		/// name ("rec1" becomes "rec1.wav"), the current UTC time, all flags false and coordinates
		/// 0,0.
		/// </summary>
		public Spotting(string title, string description, string birdId, string recordingFile) {

			Id = 0;
			spottingId = SpottingModel.Instance.getNewGUId();
			this.recordingFile = recordingFile + ".wav";
			this.birdId = birdId;
			this.description = description;
			this.title = title;
			registered = DateTime.UtcNow;
			collected = false;
			spotting = false;
			saved = false;
			latitude = 0;
			longitude = 0;
			uploaded = false;
		}

		[AutoIncrement, PrimaryKey]
		public int Id { get; set; }
		public string spottingId { get; set; }
		[MaxLength(255)]
		public string recordingFile { get; set; }
		[MaxLength(100)]
		public string birdId { get; set; }
		[MaxLength(512)]
		public string description { get; set; }
		public DateTimeOffset registered { get; set; }
		public bool collected { get; set; }
		public bool spotting { get; set; }
		public bool saved { get; set; }
		public double latitude { get; set; }
		public double longitude { get; set; }
		public bool uploaded { get; set; }
		/// <summary>
		/// Not a column: the result lives in its own table and has to be attached after loading.
		/// </summary>
		[Ignore]
		public Result result { get; set; }

		public string TheDateTime { 
			get {
				return "";
			}
		}

		/// <summary>
		/// Rebuilt from latitude and longitude on every read, and left out of both the table and
		/// JSON.
		/// </summary>
		[Ignore, JsonIgnore]
		public CoreLocation.CLLocationCoordinate2D Coordinate {
			get { return new CoreLocation.CLLocationCoordinate2D (latitude, longitude); }
		}

		public string Title { 
			get {
				return title;
			} 
			set {
				title = value;
			}
		}
	}
}
