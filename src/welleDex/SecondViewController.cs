/*
 * A page built on FirstViewController; its ViewDidLoad only calls the base and adds nothing of its
 * own.
 */
using System;
using Foundation;
using UIKit;

namespace welleDex
{
	//welleDex.SecondViewController
	public partial class SecondViewController : FirstViewController
	{
		public SecondViewController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
		}
	}
}
