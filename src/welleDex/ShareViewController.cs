/*
 * Share screen for one bird that must be set through SetItem before it appears; it shows that
 * bird's image from the image directory and its name. Each share button first runs a
 * SocialShareHandler event and then opens the matching compose sheet. The Facebook and Twitter
 * sheets open only when the platform reports the service as available, and otherwise only a log
 * line is written. The SMS sheet is shown without such a check, and the Instagram button does
 * nothing.
 */
using System;
using Foundation;
using UIKit;
using Social;
using MessageUI;
using vallera;


namespace welleDex
{
	public partial class ShareViewController : UIViewController
	{
		public vallera.Bird myBird;

		public ShareViewController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewWillAppear(bool animated)
		{
			LogHandlerIOS.Info ("trying to set imageview");
			// The image file name is the bird name plus IMAGE_EXTENSION, for example a name Amsel
			// gives Amsel followed by that extension; myBird must already be set or this throws.
			imageBird.Image = new
				UIImage(System.IO.Path.Combine(Services.ImageDirectory,
				myBird.Name + AppConstants.IMAGE_EXTENSION));
			labelBirdName.Text = "" + myBird.Name + "";
		}

		public void SetItem(vallera.Bird bird)
		{
			myBird = bird;
		}

		[Action("btnBackAction:")]
		partial void btnBackAction(NSObject sender)
		{
			DismissViewController (true, null);
		}


		[Action("btnShareFacebookAction:")]
		partial void btnShareFacebookAction(NSObject sender)
		{
			new SocialShareHandler().execute("ShareFB");
			ShareFacebook (imageBird.Image, labelBirdName.Text);
		}

		[Action("btnShareTwitterAction:")]
		partial void btnShareTwitterAction (NSObject sender)
		{
			new SocialShareHandler().execute("ShareTwitter");
			ShareTwitter (imageBird.Image, labelBirdName.Text);
		}

		[Action("btnShareInstagramAction:")]
		partial void btnShareInstagramAction (NSObject sender)
		{
		}

		[Action("btnShareSMSAction:")]
		partial void btnShareSMSAction (NSObject sender)
		{
			new SocialShareHandler ().execute ("ShareSMS");
			ShareSMS ("", "SMS Message send");
		}


		public void ShareSMS(string recipient, string text)
		{
			// The recipients array always has exactly one entry, which is an empty string when
			// called from the SMS button.
			var controller = new MFMessageComposeViewController{
				Recipients = new string[] {recipient},
				Body = text
			};
			// The handler dismisses the message sheet itself once sending or cancelling ends.
			controller.Finished += delegate(object sender, MFMessageComposeResultEventArgs e) {
				e.Controller.DismissViewController(true, null);
			};
			this.PresentViewController(controller, true, null);
		}

		public void ShareFacebook(UIImage shareImage, string text)
		{
			if (SLComposeViewController.IsAvailable(SLServiceType.Facebook))
			{
				SLComposeViewController fbController = SLComposeViewController.FromService(SLServiceType.Facebook);

				fbController.CompletionHandler = delegate (SLComposeViewControllerResult result) {
					// The result is logged and the sheet dismissed on the main thread, where UIKit
					// calls belong.
					InvokeOnMainThread(delegate {
						if (result == SLComposeViewControllerResult.Done) {
							LogHandlerIOS.Info ("Result ist gesendet");
						} else {
							LogHandlerIOS.Info ("Result ist abgebrochen");
						}

						// Called on this controller, this dismisses the compose sheet it
						// presented.
						DismissViewController (true, null);
					});
				};

				fbController.SetInitialText(text);
				fbController.AddImage(UIImage.FromFile (ValleRaAppSettings.BaseImageDir ("twirl.PNG")));
				PresentViewController(fbController, true, null);
			}
			else
			{
				LogHandlerIOS.Info ("Facebook not available!");
			}
		}

		public void ShareTwitter(UIImage shareImage, string text)
		{
			if(SLComposeViewController.IsAvailable (SLServiceType.Twitter))
			{
				SLComposeViewController twController = SLComposeViewController.FromService (SLServiceType.Twitter);

				twController.CompletionHandler += delegate(SLComposeViewControllerResult result) {	
					InvokeOnMainThread(delegate {
						if (result == SLComposeViewControllerResult.Done) {
							LogHandlerIOS.Info ("Result ist gesendet");
						} else {
							LogHandlerIOS.Info ("Result ist abgebrochen");
						}

						DismissViewController (true, null);
					});
				};
				twController.SetInitialText (text);
				// Twitter receives the image passed in, which is the bird image currently shown.
				twController.AddImage (shareImage);
				PresentViewController (twController, true, null);
			}
			else
			{
				LogHandlerIOS.Info ("Twitter not available!");
			}
		}

	}
}
