/*
 * Collects SpottingSQL rows in a list created by the constructor. Add appends at the end, and
 * ClearResult removes rows from the last index down.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace vallera {
	public class SpottingsSQL {
		public SpottingsSQL() {
			items = new List<SpottingSQL> ();
		}

		public List<SpottingSQL> items { get; set; }

		public void ClearResult() {
			for (int index = (items.Count - 1); index >= 0; index--)
				items.RemoveAt(index);
		}

		public void Add(SpottingSQL spottingItem) {
			items.Add (spottingItem);
		}
	}		
}
