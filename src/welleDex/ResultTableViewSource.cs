using System.Collections.Generic;
using UIKit;
using Foundation;
using vallera;
using CoreGraphics;

namespace welleDex
{
	/// <summary>
	/// Table source for result rows; selection goes back to the owning controller.
	/// </summary>
	public class ResultTableViewSource : UITableViewSource
	{
		private List<ResultItem> resultItems;
		private ResultViewController resultVC;

		public ResultTableViewSource ()
		{
		}

		public ResultTableViewSource(List<ResultItem> items, ResultViewController rvc){
			resultItems = items;
			resultVC = rvc;
		}

		//Clicking on the row
		public override void RowSelected (UITableView tableView, NSIndexPath indexPath)
		{
			// Selection is passed to the controller, which stops audio before navigating.
			resultVC.Row (indexPath);
		}
	}
}
