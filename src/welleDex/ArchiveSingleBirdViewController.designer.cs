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
using AVFoundation;

namespace welleDex
{
	[Register ("ArchiveSingleBirdViewController")]
	partial class ArchiveSingleBirdViewController
	{
		[Outlet]
		UIButton btnSingleBirdBack { get; set; }

		[Outlet]
		UIButton btnSingleBirdPlaySound { get; set; }

		[Outlet]
		UIImageView imgSingleBird { get; set; }

		[Outlet]
		UILabel labelHeader { get; set; }
		
		[Outlet]
		UILabel labelSingleBirdName { get; set; }
		
		[Outlet]
		UITextView textSingleBirdDesc { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
