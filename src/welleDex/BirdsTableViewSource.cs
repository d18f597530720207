using System.Collections.Generic;
using UIKit;
using Foundation;
using vallera;

namespace welleDex
{
	/// <summary>
	/// Table source for the all-birds list; selection goes to the controller.
	/// </summary>
	public class BirdsTableViewSource : UITableViewSource
	{
		private List<Bird> items;
		private BirdsViewController allBirds;

		public BirdsTableViewSource ()
		{
		}

		public BirdsTableViewSource(List<Bird> tmp, BirdsViewController bvc){
			items = tmp;
			allBirds = bvc;
		}

		public override void RowSelected (UITableView tableView, NSIndexPath indexPath)
		{
			// Selection is handled by the controller, not the source.
			allBirds.Row (indexPath);
		}
	}
}
