/*
 * Base for the about pages; it adds only a public index field and keeps the default view loading.
 */
using System;
using Foundation;
using UIKit;

namespace welleDex
{
	//welleDex.FirstAboutViewController
	public partial class FirstAboutViewController : UIViewController
	{
		public int index;
		public FirstAboutViewController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
		}
	}
}
