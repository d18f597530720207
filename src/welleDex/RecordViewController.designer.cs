// WARNING
//
// This file has been generated automatically by Xamarin Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using System.CodeDom.Compiler;
using Foundation;
using UIKit;

namespace welleDex
{
	[Register ("RecordViewController")]
	partial class RecordViewController
	{
		[Outlet]
		UIImageView circleImage { get; set; }

		[Outlet]
		UIButton goToAllBirdsButton { get; set; }

		[Outlet]
		UIButton infoButton { get; set; }

		[Outlet]
		UIButton playButton { get; set; }

		[Outlet]
		UIButton recordButton { get; set; }

		[Outlet]
		UIImageView statusBackground { get; set; }

		[Outlet]
		UILabel statusLabel { get; set; }

		[Outlet]
		UIButton stopButton { get; set; }

		[Outlet]
		UILabel touchToRecordText { get; set; }

		[Outlet]
		UIButton uploadButton { get; set; }

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
