/*
 * A designer-registered view whose Open and Close show or hide it by toggling Hidden.
 */
using System;

using Foundation;
using UIKit;
using CoreGraphics;
using vallera;

namespace welleDex
{
	[Foundation.Register ("NotificationView")]
	public class NotificationView : UIView
	{
		public NotificationView (IntPtr handle) : base (handle)
		{
		}

		public void ViewDidAppear(bool animated)
		{
		}

		public void Open() {
			Hidden = false;
		}

		public void Close() {
			Hidden = true;
		}

		void ReleaseDesignerOutlets()
		{
		}
	}
}
