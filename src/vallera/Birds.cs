/*
 * Holds the deserialized bird list, which AllBirds exposes to the static lookups in Bird.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace vallera
{
	public class Birds
	{
		private List<string> reportBirdItems;

		public Birds()
		{
		}  


		public List<Bird> items { set; private get; }

		public List<Bird> AllBirds { get { return items; } }

		public void ClearResult ()
		{
			// Empties that same list in place, so lookups in Bird then find nothing.
			items.Clear ();
		}

	}
}
