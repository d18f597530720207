// WARNING
//
// This file has been generated automatically by Xamarin Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using System;
using System.CodeDom.Compiler;
using System.Linq;
using Foundation;
using UIKit;
using System.Timers;
using StoreKit;

namespace welleDex
{
	[Register ("ThirdViewController")]
	partial class ThirdViewController
	{
        [Action("btnStartAction:")]
        [GeneratedCode("iOS Designer", "1.0")]
		partial void btnStartAction (Foundation.NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
