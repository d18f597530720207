using System;
using Foundation;
using UIKit;
using vallera;
using System.Collections.Generic;
using AudioToolbox;
using AVFoundation;

namespace welleDex
{
	[Register ("SimpleResultTableViewCell")]
	public partial class SimpleResultTableViewCell : UITableViewCell
	{
		/// <summary>
		/// The cell's position in the result list, set through UpdateCell's cellNumber.
		/// </summary>
		int resultNumber;
		Bird theBird;
		MySpottingViewController mySpottingViewController;

		public SimpleResultTableViewCell () : base ()
		{
		}

		public SimpleResultTableViewCell(IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// Cells are reused, so every field a cell shows must be set here on each call and not only
		/// once.
		/// </summary>
		public void UpdateCell(Bird bird, MySpottingViewController mysvc, int cellNumber)
		{
		}

		partial void btnPlaySoundAction (NSObject sender)
		{
		}

		void engine_PlayStatusChanged (object s, AVStatusEventArgs e)
		{
		}
	}

	/// <summary>
	/// Feeds the result list and forwards row taps to the given MySpottingViewController.
	/// </summary>
	public class SimpleResultTableViewSource : UITableViewSource
	{
		List<ResultItem> resultItems;
		MySpottingViewController resultVC;

		public SimpleResultTableViewSource()
		{
		}

		public SimpleResultTableViewSource(List<ResultItem> items, MySpottingViewController rvc)
		{
		}

		public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
		}
	}
}
