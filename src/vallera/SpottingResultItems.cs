/*
 * Groups a result's quality, listen flag and message with its list of matches. The list starts out
 * null.
 */
using System.Collections.Generic;

namespace vallera {
	public class SpottingResultItems
	{
		public SpottingResultItems() {

		}

		public string ID { get; set; }
		public int quality { get; set; }
		public bool listenTo { get; set; }
		public string message { get; set; }
		public List<SpottingResultItem> items { get; set; }
	}
}
