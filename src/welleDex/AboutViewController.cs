/*
 * A storyboard-loaded about screen whose close button returns the user to the start screen through
 * ReturnToStart; the runtime creates it through the IntPtr constructor.
 */
using System;

using Foundation;
using UIKit;
using StoreKit;
using ObjCRuntime;

namespace welleDex
{
	[Register ("AboutViewController")]
	public class AboutViewController : UIViewController
	{
		public AboutViewController (IntPtr handle) : base (handle)
		{
		}

		[Action ("btnCloseAboutAction:")]
		void btnCloseAboutAction (NSObject sender)
		{
			this.ReturnToStart ();
		}

		public override void ViewDidAppear (bool animated)
		{
		}

		void ReleaseDesignerOutlets()
		{
		}
	}
}
