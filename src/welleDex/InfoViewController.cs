/*
 * A screen the storyboard creates by its registered name; it adds no behaviour of its own.
 */
using System;
using UIKit;
using Foundation;

namespace welleDex
{
	[Register ("InfoViewController")]
	public class InfoViewController : UIViewController
	{

		public InfoViewController(IntPtr handle) : base(handle)
		{
		}
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
