/*
 * Shows one saved spotting and lets the user edit its description, pick a bird, play the
 * recording, send it for recognition, save it or delete it. SetItem must run before the view
 * loads, since ViewDidLoad reads mySpotting. The chosen bird lives in labelBirdName:
 * SetReturnValue writes it, and the save, share and detail actions read it back by name. The
 * public player is also set by the result cells, so this screen and its result rows share one
 * audio player.
 */
using System;
using Foundation;
using UIKit;
using vallera;
using StoreKit;
using CoreAnimation;
using AudioToolbox;
using AVFoundation;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using MessageUI;
using Social;
using MapKit;
using CoreGraphics;

namespace welleDex
{
	[Register ("MySpottingViewController")]
	public partial class MySpottingViewController : CallBackUIViewController
	{
		public AVAudioPlayer player;
		public Spotting mySpotting;
		/// <summary>
		/// The description view's center when editing began; every keyboard shift is measured from
		/// it.
		/// </summary>
		private CGPoint originalViewDescriptionTextCenterPosition;
		private CGRect keyboardSize; 
		/// <summary>
		/// Token of the keyboard observer added in ViewDidAppear; the back and delete actions
		/// remove it.
		/// </summary>
		private NSObject didShowNotificationObserver;

		public MySpottingViewController (IntPtr handle) : base (handle)
		{
		}

		public void SetItem(Spotting spotting)
		{
			mySpotting = spotting;
		}

		public override void ViewWillAppear (bool animated)
		{
			base.ViewWillAppear (animated);
			btnEditDone.Hidden = true;
			ShowResult ();
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
			textDescription.WeakDelegate = this;
			labelTitle.Text = mySpotting.Title;
			textDescription.Text = mySpotting.description;
			Bird bird = Bird.GetById (mySpotting.birdId);
			// Goes through SetReturnValue so the label, button title and image are set the same
			// way as for a chosen bird; an unknown bird id yields an empty name.
			SetReturnValue (bird == null ? "" : bird.Name);
		}

		public override void ViewDidAppear (bool animated)
		{
			base.ViewDidAppear (animated);
			didShowNotificationObserver = NSNotificationCenter.DefaultCenter.AddObserver (UIKeyboard.DidShowNotification, KeyBoardDidShow);
		}

		public override void SetReturnValue (string retValue)
		{
			base.SetReturnValue (retValue);
			labelBirdName.Text = retValue;
			btnSelectedBird.SetTitle (retValue, UIControlState.Normal);
			Bird bird = Bird.GetByName (retValue);
			// A name with no matching bird clears the image.
			imageBird.Image = bird == null ? null : UIImage.FromBundle (Settings.IMAGE_PATH + bird.ImageFilename);
		}

		void KeyBoardDidShow (NSNotification notification)
		{
			keyboardSize = UIKeyboard.FrameEndFromNotification (notification);
			DoShowKeyboard ();
		}

		[Export("textViewDidBeginEditing:")]
		public virtual void EditingStarted (UITextView textView)
		{
			originalViewDescriptionTextCenterPosition = ViewDescriptionText.Center;
			imagePencilEditOutlet.Hidden = true;
			btnEditDone.Hidden = false;
		}

		//The result items in the table, or the recognize view (offline view when the service cannot be reached)
		void ShowResult()
		{
			// A result counts only when it holds at least one item; an empty item list shows the
			// recognize views instead.
			bool hasResult = mySpotting.result != null && mySpotting.result.Items != null && mySpotting.result.Items.Count > 0;
			ViewResultDetails.Hidden = !hasResult;
			ViewRecognize.Hidden = hasResult;
			ViewRecognizeOffline.Hidden = true;
			if (hasResult) {
				resultTableView.Source = new SimpleResultTableViewSource (mySpotting.result.Items, this);
				resultTableView.ReloadData ();
				return;
			}
			// Without a result, a ping picks the view: a failed request shows the offline view,
			// and a successful one shows the recognize view.
			new NetworkHandler ().Get (Constants.Variables.PINGURL).ContinueWith (ping => InvokeOnMainThread (delegate {
				// A result that arrived meanwhile keeps its details shown.
				if (!ViewResultDetails.Hidden)
					return;
				ViewRecognize.Hidden = ping.IsFaulted;
				ViewRecognizeOffline.Hidden = !ping.IsFaulted;
			}));
		}

		public void DoHideKeyboard()
		{
			textDescription.ResignFirstResponder ();
			imagePencilEditOutlet.Hidden = false;
			btnEditDone.Hidden = true;
			ScrollDescriptionTextView (-1);
		}

		public void DoShowKeyboard()
		{
			btnEditDone.Hidden = false;
			ScrollDescriptionTextView (1);
		}

		void ScrollDescriptionTextView(int direction)
		{
			nfloat y = originalViewDescriptionTextCenterPosition.Y;
			// A positive direction lifts the view by the keyboard height, and anything else puts
			// it back. For example, center Y 400 with a 260-high keyboard becomes 140.
			if (direction > 0) {
				y -= keyboardSize.Height;
			}
			ViewDescriptionText.Center = new CGPoint (originalViewDescriptionTextCenterPosition.X, y);
		}

		partial void btnBackAction (NSObject sender)
		{
			NSNotificationCenter.DefaultCenter.RemoveObserver (didShowNotificationObserver);
			DismissViewController (true, null);
		}

		partial void btnChooseBirdAction (NSObject sender)
		{
			PerformSegue ("SelectBirdSegue", this);
		}

		partial void btnShowBirdDetailAction (NSObject sender)
		{
			ArchiveSingleBirdViewController vc = Storyboard.InstantiateViewController ("ArchiveSingleBirdViewController") as ArchiveSingleBirdViewController;
			vc.SetBird (Bird.GetByName (labelBirdName.Text));
			PresentViewController (vc, true, null);
		}

		partial void btnPlayOwnSoundAction (NSObject sender)
		{
			// The player is built from the recording only when none exists. A tap while anything
			// plays on the shared player stops it and drops it, so the next tap rebuilds from the
			// recording.
			if (player == null) {
				InitRecordPlay ();
			}
			if (player.Playing) {
				player.Stop ();
				player = null;
				return;
			}
			Analytics.PlayOwnRecording ();
			player.Play ();
		}

		partial void btnSaveAction (NSObject sender)
		{
			SaveSpotting ();
		}

		private void SaveSpotting ()
		{
			Bird bird = Bird.GetByName (labelBirdName.Text);
			// A label that names no known bird saves a null bird id.
			SpottingsHandler.Instance.UpdateSpotting (mySpotting, labelTitle.Text, textDescription.Text, bird == null ? null : bird.Id);
		}
						
		partial void btnShowResultAction (NSObject sender)
		{
			ShowResult ();
		}

		partial void btnRecognizeAction (NSObject sender)
		{
			UploadRecording (mySpotting.recordingFile);
		}

		async void UploadRecording (string recordingFile)
		{
			StartAnimation ();
			Result answer = await ResultService.Upload (recordingFile, null, 1, true);
			// The message is always shown, but the spotting's result is replaced only when the
			// answer has items.
			InvokeOnMainThread (delegate {
				StopAnimation ();
				labelRecognizeText.Text = answer.message;
				if (answer.Items != null && answer.Items.Count > 0) {
					mySpotting.result = answer;
				}
				ShowResult ();
			});
		}

		partial void btnShareAction (NSObject sender)
		{
			PerformSegue ("ShareSegue", this);
		}

		partial void btnDeleteAction (NSObject sender)
		{
			SpottingsHandler.Instance.DeleteSpotting (mySpotting);
			NSNotificationCenter.DefaultCenter.RemoveObserver (didShowNotificationObserver);
			DismissViewController (true, null);
		}

		partial void btnEditDoneAction (NSObject sender)
		{
			DoHideKeyboard ();
		}

		void StartAnimation()
		{
			CABasicAnimation rotation = CABasicAnimation.FromKeyPath ("transform.rotation");
			// One full turn per second, repeated without practical end until StopAnimation removes
			// it by the "rotation" key.
			rotation.To = NSNumber.FromDouble (Math.PI * 2);
			rotation.Duration = 1;
			rotation.RepeatCount = float.MaxValue;
			imageCircleImage.Layer.AddAnimation (rotation, "rotation");
		}

		void StopAnimation()
		{
			imageCircleImage.Layer.RemoveAnimation ("rotation");
		}

		public override void PrepareForSegue (UIStoryboardSegue segue, NSObject sender)
		{
			// The destination type decides what is passed: the picker gets this controller and the
			// current bird name, and the share screen gets the bird looked up by name.
			var picker = segue.DestinationViewController as SelectBirdViewController;
			if (picker != null) {
				picker.SetParentController (this);
				picker.SetSelectedBird (labelBirdName.Text);
			}
			var share = segue.DestinationViewController as ShareViewController;
			if (share != null) {
				share.SetItem (Bird.GetByName (labelBirdName.Text));
			}
		}

		void PlayerFinishedPlaying (object s, AVStatusEventArgs e)
		{
			// Dropping the finished player makes the next own-play tap build a fresh one from the
			// recording.
			player = null;
		}

		private void InitRecordPlay ()
		{
			player = AVAudioPlayer.FromUrl (NSUrl.FromFilename (mySpotting.recordingFile));
			player.FinishedPlaying += PlayerFinishedPlaying;
		}
	}
}
