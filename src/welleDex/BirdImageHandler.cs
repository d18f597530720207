/*
 * A BirdImage pairs a UIImage with a bird id, BirdImages holds a list of them, and
 * BirdImageHandler is one shared instance whose img field carries that collection.
 */
using System.Collections.Generic;
using UIKit;

namespace welleDex
{
	public class BirdImage
	{
		public BirdImage ()
		{
		}

		public BirdImage (string birdId, string path)
		{
		}

		public UIImage img { get; set; }

		public string birdId { get; set; }
	}

	public class BirdImages
	{
		public BirdImages ()
		{
		}

		public List<BirdImage> all { get; set; }

		public void ClearResult()
		{
		}
	}

	public sealed class BirdImageHandler
	{
		public BirdImages img;

		private BirdImageHandler()
		{
		}

		static readonly BirdImageHandler _instance = new BirdImageHandler();

		public static BirdImageHandler Instance 
		{
			get
			{ 
				return _instance;
			}
		}
	}
}
