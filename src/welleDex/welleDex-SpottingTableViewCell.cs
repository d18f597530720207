using System;
using Foundation;
using UIKit;
using System.Collections.Generic;
using vallera;
using AudioToolbox;
using AVFoundation;

namespace welleDex
{
	[Register ("SpottingTableViewCell")]
	public partial class SpottingTableViewCell : UITableViewCell
	{
		/// <summary>
		/// Kept so that the cell can reach its view controller when its play button is tapped.
		/// </summary>
		SpottingsViewController spottingsViewController;
		/// <summary>
		/// This starts as an empty string until UpdateCell supplies an audio path.
		/// </summary>
		string pathToAudio = string.Empty;

		public SpottingTableViewCell (IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// Creates the cell with the default style and an empty reuse identifier.
		/// </summary>
		public SpottingTableViewCell () : base (UITableViewCellStyle.Default, "")
		{
		}

		public void UpdateCell(string birdId, string title, string description, string audioPath, SpottingsViewController ssvc)
		{
		}

		partial void playBirdSoundButtonAction (NSObject sender)
		{
		}

		void engine_PlayStatusChanged (object s, AVStatusEventArgs e)
		{
		}
	}

	/// <summary>
	/// Backs the spotting list and handles row selection and editing.
	/// </summary>
	public class SpottingTableViewSource : UITableViewSource
	{
		List<Spotting> items;
		SpottingsViewController ysvc;

		public SpottingTableViewSource()
		{
		}

		public SpottingTableViewSource(SpottingsViewController viewController, List<Spotting> spottingList)
		{
		}

		public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
		}

		/// <summary>
		/// UIKit calls this when the user commits an edit on a row, such as swipe to delete. The
		/// list and the table rows must stay in step, or the table view throws.
		/// </summary>
		public override void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle editingStyle, Foundation.NSIndexPath indexPath)
		{
		}
	}
}
