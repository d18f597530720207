/*
 * Supplies the "all birds" table with one row per bird in the given list, filled by a reused
 * BirdsTableViewCell through UpdateCell. Rows are 230 points tall when the bird IsOpen and 60
 * otherwise. Selecting a row passes its index path to the owning BirdsViewController's
 * OpenRowItem.
 */
using System.Collections.Generic;
using UIKit;
using Foundation;
using vallera;

namespace welleDex
{
	public class BirdsTableViewSource : UITableViewSource
	{
		private List<Bird> items;
		private BirdsViewController birdsViewController;

		public BirdsTableViewSource ()
		{
		}

		public BirdsTableViewSource(List<Bird> birds, BirdsViewController viewController){
			items = birds;
			birdsViewController = viewController;
		}

		public override nint RowsInSection (UITableView tableview, nint section)
		{
			return items.Count;
		}

		public override UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath)
		{
			BirdsTableViewCell cell = tableView.DequeueReusableCell ("BirdsTableViewCell") as BirdsTableViewCell;
			cell.UpdateCell (items [indexPath.Row], birdsViewController);
			return cell;
		}

		public override nfloat GetHeightForRow (UITableView tableView, NSIndexPath indexPath)
		{
			// The taller height leaves room for the play button, which the cell shows only for an
			// open bird.
			return items [indexPath.Row].IsOpen ? 230 : 60;
		}

		public override void RowSelected (UITableView tableView, NSIndexPath indexPath)
		{
			birdsViewController.OpenRowItem (indexPath);
		}
	}
}
