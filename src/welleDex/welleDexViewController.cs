/*
 * A view controller with only the handle constructor used for native creation, and no behavior of
 * its own.
 */
using System;
using UIKit;
using Google.Analytics;

namespace welleDex
{
	//welleDex.welleDexViewController
	public partial class welleDexViewController : UIViewController
	{
		public welleDexViewController (IntPtr handle) : base (handle)
		{
		}
	}
}
