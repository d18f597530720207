/*
 * Another about page on FirstAboutViewController. Its ViewDidLoad and PrepareForSegue only call
 * the base, adding no behavior of its own.
 */
using System;
using Foundation;
using UIKit;

namespace welleDex
{
	//welleDex.ThirdAboutViewController
	public partial class ThirdAboutViewController : FirstAboutViewController
	{
		public ThirdAboutViewController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewDidLoad()
		{
            base.ViewDidLoad();
		}

		public override void PrepareForSegue(UIStoryboardSegue segue, NSObject sender)
		{
			base.PrepareForSegue(segue, sender);
		}
	}
}
