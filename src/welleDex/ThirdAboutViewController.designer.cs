// WARNING
//
// This file has been generated automatically by Xamarin Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using System.CodeDom.Compiler;
using System.Linq;
using Foundation;
using UIKit;
using Google.Analytics;

namespace welleDex
{
	partial class ThirdAboutViewController
	{
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
