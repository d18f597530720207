// Stands in for MessageUI's SMS sheet: when it appears it prints what it would send ("sms to <recipients>: <body>")
// and then finishes as sent.
using System;
using Foundation;
using UIKit;

namespace MessageUI
{
	public enum MessageComposeResult { Cancelled, Sent, Failed }

	public class MFMessageComposeResultEventArgs : EventArgs
	{
		public MFMessageComposeResultEventArgs (MFMessageComposeViewController controller, MessageComposeResult result) { Controller = controller; Result = result; }
		public MFMessageComposeViewController Controller { get; }
		public MessageComposeResult Result { get; }
	}

	public class MFMessageComposeViewController : UIViewController
	{
		bool sent;
		public string [] Recipients { get; set; }
		public string Body { get; set; }
		public event EventHandler<MFMessageComposeResultEventArgs> Finished;

		public override void ViewDidAppear (bool animated)
		{
			if (sent) return;
			sent = true;
			Console.WriteLine ("sms to " + string.Join (", ", Recipients ?? new string [0]) + ": " + Body);
			MainThread.Enqueue (() => Finished?.Invoke (this, new MFMessageComposeResultEventArgs (this, MessageComposeResult.Sent)));
		}
	}
}
