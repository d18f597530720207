/*
 * Another about page on FirstAboutViewController. Its two overrides only defer to the base, so it
 * behaves exactly as the base does.
 */
using System;
using Foundation;
using UIKit;

namespace welleDex
{
	//welleDex.SecondAboutViewController
	public partial class SecondAboutViewController : FirstAboutViewController
	{
		public SecondAboutViewController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
		}

		public override void PrepareForSegue (UIStoryboardSegue segue, NSObject sender)
		{
			base.PrepareForSegue (segue, sender);
		}
	}
}
