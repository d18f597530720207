// Stands in for Social's share sheets: when one appears it prints what it would post ("share facebook: <text>") and
// then completes as done.
using System;
using Foundation;
using UIKit;

namespace Social
{
	public enum SLComposeViewControllerResult { Cancelled, Done }

	public static class SLServiceType
	{
		public static NSString Facebook { get; } = new NSString ("com.apple.social.facebook");
		public static NSString Twitter { get; } = new NSString ("com.apple.social.twitter");
	}

	public class SLComposeViewController : UIViewController
	{
		readonly string service;
		string text, image;
		bool sent;

		SLComposeViewController (string serviceType) { service = serviceType.Substring (serviceType.LastIndexOf ('.') + 1); }

		public static bool IsAvailable (NSString serviceType) => true;
		public static SLComposeViewController FromService (NSString serviceType) => new SLComposeViewController (serviceType);

		public Action<SLComposeViewControllerResult> CompletionHandler { get; set; }
		public bool SetInitialText (string text) { this.text = text; return true; }
		public bool AddImage (UIImage image) { this.image = image?.Name; return true; }

		public override void ViewDidAppear (bool animated)
		{
			if (sent) return;
			sent = true;
			Console.WriteLine ("share " + service + ": " + text + (image != null ? " [image " + image + "]" : ""));
			MainThread.Enqueue (() => CompletionHandler?.Invoke (SLComposeViewControllerResult.Done));
		}
	}
}
