/*
 * Wraps a list of spottings kept newest first, since Add inserts at index 0.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace vallera
{
	public class Spottings {
		public Spottings() {

		}

		/// <summary>
		/// Null until assigned, because the constructor leaves it unset.
		/// </summary>
		public List<Spotting> items { get; set; }

		public void ClearResult() {
			for (int index = (items.Count - 1); index >= 0; index--)
				items.RemoveAt(index);
		}

		public void Add(Spotting spottingItem) {
			items.Insert (0, spottingItem);
		}

		public void Remove(Spotting spottingItem) {
			items.Remove (spottingItem);
		}
	}		
}
