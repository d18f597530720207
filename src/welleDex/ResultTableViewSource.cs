/*
 * Fills the result table from a list of ResultItem, one ResultTableViewCell per item. Row taps go
 * to ResultViewController.OpenRowItem. Each item's birdId keys the row's label text, its bundled
 * image under IMAGE_PATH and a .wav file under AUDIO_PATH inside the main bundle.
 */
using System.Collections.Generic;
using UIKit;
using Foundation;
using vallera;
using CoreGraphics;

namespace welleDex
{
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

		public override nint RowsInSection (UITableView tableview, nint section)
		{
			return resultItems.Count;
		}

		public override UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath)
		{
			ResultTableViewCell cell = tableView.DequeueReusableCell ("ResultTableViewCell") as ResultTableViewCell;
			ResultItem item = resultItems [indexPath.Row];
			// A birdId of X gives the audio path of the main bundle joined with AUDIO_PATH + X +
			// ".wav". The row index is passed as the cell number.
			cell.UpdateCell (item.birdId, item.birdHitPercentage, UIImage.FromBundle (Settings.IMAGE_PATH + item.birdId),
				System.IO.Path.Combine (NSBundle.MainBundle.BundlePath, Settings.AUDIO_PATH + item.birdId + ".wav"), resultVC, indexPath.Row);
			return cell;
		}

		//Clicking on the row
		public override void RowSelected (UITableView tableView, NSIndexPath indexPath)
		{
			resultVC.OpenRowItem (indexPath);
		}
	}
}
