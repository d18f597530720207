using System;
using Foundation;
using UIKit;

namespace welleDex
{
	//welleDex.ThirdViewController
	public partial class ThirdViewController : FirstViewController
	{
		public ThirdViewController (IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// Adds nothing to the base page yet.
		/// </summary>
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad();
		}

		/// <summary>
		/// The last tutorial page's start button returns to the start screen, as the about pages' one does.
		/// </summary>
		partial void btnStartAction (NSObject sender)
		{
			this.ReturnToStart ();
		}
	}
}
