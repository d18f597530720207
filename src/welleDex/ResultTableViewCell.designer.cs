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
using CoreGraphics;
using AVFoundation;
using vallera;
using Xamarin;

namespace welleDex
{
	[Register ("ResultTableViewCell")]
	partial class ResultTableViewCell
	{
		[Outlet]
		UIButton btnPlaySound { get; set; }
		
		[Outlet]
		UIImageView imgBird { get; set; }

		[Outlet]
		UILabel labelBirdName { get; set; }
		
		[Outlet]
		UILabel labelPercentageHit { get; set; }
		
		[Outlet]
		UIProgressView prgsbarResultMatch { get; set; }

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
