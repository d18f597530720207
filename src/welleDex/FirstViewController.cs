/*
 * Base for the Second and Third view controllers; it adds only a public index field to default
 * loading.
 */
using System;
using Foundation;
using UIKit;

namespace welleDex
{
	//welleDex.FirstViewController
	public partial class FirstViewController : UIViewController
	{
		public int index;
		public FirstViewController (IntPtr handle) : base (handle)
		{

		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
		}
	}
}
