// WARNING
//
// This file has been generated automatically by Xamarin Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using System.CodeDom.Compiler;
using System.Linq;
using Foundation;
using UIKit;
using vallera;
using System.Json;
using System.Timers;
using AVFoundation;
using Google.Analytics;

namespace welleDex
{
	[Register ("ResultViewController")]
	partial class ResultViewController
	{
        [Outlet]
		UIButton backButton { get; set; }
		
		[Outlet]
		UIButton bestResultButton { get; set; }
		
		[Outlet]
		UIImageView bestResultImage { get; set; }

		[Outlet]
		UILabel bestResultLabel { get; set; }
		
		[Outlet]
		UIButton bestResultPlayButton { get; set; }
		
		[Outlet]
		UIProgressView bestResultPrgBar { get; set; }

		[Outlet]
		UIButton clickPlayOwnTipButton { get; set; }

		[Outlet]
		UILabel labelBestPercentageHit { get; set; }

		[Outlet]
		UIButton playRecordingButton { get; set; }
		
		[Outlet]
		UIButton resultReportOKButton { get; set; }

		[Outlet]
		UITableView resultTableView { get; set; }
		
		[Outlet]
		UIButton saveResultButton { get; set; }
		
		[Outlet]
		UITableView simpleResultTableView { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
