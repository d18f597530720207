/*
 * JSON model of a bird species, plus static lookups over the loaded list. Json.NET fills the
 * lowercase properties through their public setters. Their getters are private, so outside code
 * reads values only through the JsonIgnore wrappers such as Id, Name, Color and ImageFilename.
 * Every static finder reads the list reached through BirdHandler.Instance.data.AllBirds, so that
 * list must be loaded before any lookup.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace vallera
{
	public class Bird
	{
		public Bird ()
		{
		}

		public Bird(string id, string name, string latin, string desc, string path, string audioPath)
		{
		}

		[JsonProperty("id")]
		public string birdId { set; private get; }

		[JsonProperty("name")]
		public string birdName { set; private get; }

		[JsonProperty("latin")]
		public string birdNameLatin { set; private get; }

		[JsonProperty("description")]
		public string birdDescription { set; private get; }

		[JsonProperty("indicators")]
		public string indicators { set; private get; }

		[JsonProperty("premiumLevel")]
		public int premiumLevel{ set; private get; }

		[JsonProperty("recognizable")]
		public bool recognizable{ set; private get; }

		[JsonProperty("iconImagePath")]
		public string iconImagePath{ set; private get; }

		[JsonProperty("callable")]
		public bool callable{ set; private get; }

		[JsonProperty("sizeGroup")]
		public int sizeGroup { set; private get; }

		[JsonProperty("length")]
		public string length { set; private get; }

		[JsonProperty("wingspan")]
		public string wingspan { set; private get; }

		[JsonProperty("weight")]
		public string weight { set; private get; }

		[JsonProperty("colors")]
		public List<string> colors { set; private get; }

		[JsonProperty("similarSpecies")]
		public List<string> similarSpecies{ set; private get; }

		[JsonProperty("silhouette")]
		public string silhouetteImagePath{ set; private get; }

		[JsonProperty("overlay")]
		public string overlayImagePath{ set; private get; }

		[JsonProperty("indicatorImagePath")]
		public string indicatorImagePath { set; private get; }

		[JsonProperty("similarBirdIdSounds")]
		public List<string> similarBirdIdSounds{ set; private get; }

		[JsonProperty("sounds")]
		public List<Audio> sounds{ set; private get; }

		[JsonProperty("images")]
		public List<Image> images{ set; private get; }

		[JsonIgnore]
		public string Id { get { return birdId; } }

		[JsonIgnore]
		public string Name { get { return birdName; } }

		[JsonIgnore]
		public string Latin { get { return birdNameLatin; } }

		[JsonIgnore]
		public string Description { get { return birdDescription; } }

		/// <summary>
		/// Joins the colors with commas, so red and black give "red,black"; a null colors list
		/// throws.
		/// </summary>
		[JsonIgnore]
		public string Color { get { return string.Join (",", colors); } }

		/// <summary>
		/// Only the first image is used; an empty images list throws ArgumentOutOfRangeException.
		/// </summary>
		[JsonIgnore]
		public string ImageFilename { get { return images [0].ImagePath; } }

		/// <summary>
		/// Only the first sound is used; an empty sounds list throws ArgumentOutOfRangeException.
		/// </summary>
		[JsonIgnore]
		public string AudioFilename { get { return sounds [0].AudioPath; } }

		[JsonIgnore]
		public int Group { get { return sizeGroup; } }

		/// <summary>
		/// Not read from or written to JSON, so it is set only at runtime.
		/// </summary>
		[JsonIgnore]
		public bool IsOpen { get; set; }

		static List<Bird> Loaded {
			get { return BirdHandler.Instance.data.AllBirds; }
		}

		public static Bird GetByName (string name)
		{
			// List.Find returns null when no bird has this name.
			return Loaded.Find (b => b.birdName == name);
		}

		public static Bird GetById (string id)
		{
			return Loaded.Find (b => b.birdId == id);
		}

		public static Bird GetPrevById (string id)
		{
			int i = Loaded.FindIndex (b => b.birdId == id);
			// FindIndex gives -1 for an unknown id, so both an unknown id and the first bird give
			// null.
			return i > 0 ? Loaded [i - 1] : null;
		}

		public static Bird GetNextById (string id)
		{
			int i = Loaded.FindIndex (b => b.birdId == id);
			// An unknown id gives -1, so this returns Loaded[0]. With 5 birds and the id at index
			// 4, the test is 5 < 5, which is false, so the result is null.
			return i + 1 < Loaded.Count ? Loaded [i + 1] : null;
		}

		public static Bird GetFirstBird ()
		{
			// Throws when the list is empty; GetLastBird does the same.
			return Loaded [0];
		}

		public static Bird GetLastBird ()
		{
			return Loaded [Loaded.Count - 1];
		}
	}
}
