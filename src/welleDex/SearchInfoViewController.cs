/*
 * Information screen whose only action dismisses it, with animation, when its exit button is
 * tapped.
 */
using System;
using Foundation;
using UIKit;

namespace welleDex
{
	public partial class SearchInfoViewController : UIViewController
	{
		public SearchInfoViewController (IntPtr handle) : base (handle)
		{
		}

		[Action("btnExitAction:")]
		partial void btnExitAction(NSObject sender)
		{
			DismissViewController (true, null);
		}

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear (animated);
		}
	}
}
