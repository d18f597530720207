/*
 * A view controller base that stores one string handed back to it, which subclasses may override.
 */
using Foundation;
using System;
using UIKit;

namespace welleDex
{
	public class CallBackUIViewController : UIViewController
	{

		string viewControllerReturnValue;

		public CallBackUIViewController(IntPtr handle) : base(handle)
		{
		}

		public virtual void SetReturnValue (string retValue)
		{
			viewControllerReturnValue = retValue;
		}
	}
}
