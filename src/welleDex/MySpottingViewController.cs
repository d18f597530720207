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
		/// <summary>
		/// Kept in a field so the player is not released while it is still playing.
		/// </summary>
		public AVAudioPlayer player;
		public Spotting mySpotting;
		/// <summary>
		/// This keeps the description view's position from before the keyboard moved it, so the
		/// view can be put back when the keyboard hides.
		/// </summary>
		private CGPoint originalViewDescriptionTextCenterPosition;
		private CGRect keyboardSize; 
		/// <summary>
		/// Token for the keyboard notification. Remove it when the view goes away, or the handler
		/// keeps firing on a controller that is gone.
		/// </summary>
		private NSObject didShowNotificationObserver;

		public void SetItem(Spotting spotting)
		{
		}

		public override void ViewWillAppear (bool animated)
		{
		}

		public override void ViewDidLoad ()
		{
		}

		public override void ViewDidAppear (bool animated)
		{
		}

		void KeyBoardDidShow (NSNotification notification)
		{
		}

		/// <summary>
		/// The Export name is the UITextViewDelegate selector, so UIKit calls this when editing of
		/// the text view begins.
		/// </summary>
		[Export("textViewDidBeginEditing:")]
		public virtual void EditingStarted (UITextView textView)
		{
		}

		void ShowResult()
		{
		}

		public void DoHideKeyboard()
		{
		}

		public void DoShowKeyboard()
		{
		}

		/// <summary>
		/// The sign of direction chooses whether the description view moves up or down.
		/// </summary>
		void ScrollDescriptionTextView(int direction)
		{
		}

		partial void btnBackAction (NSObject sender)
		{
		}

		partial void btnChooseBirdAction (NSObject sender)
		{
		}

		partial void btnShowBirdDetailAction (NSObject sender)
		{
		}

		partial void btnPlayOwnSoundAction (NSObject sender)
		{
		}

		partial void btnSaveAction (NSObject sender)
		{
		}

		private void SaveSpotting ()
		{
		}
						
		partial void btnShowResultAction (NSObject sender)
		{
		}

		partial void btnRecognizeAction (NSObject sender)
		{
		}

		/// <summary>
		/// async void cannot be awaited, so callers do not learn when the upload ends, and any
		/// exception it throws is not passed back to them.
		/// </summary>
		async void UploadRecording (string recordingFile)
		{
		}

		partial void btnShareAction (NSObject sender)
		{
		}

		partial void btnDeleteAction (NSObject sender)
		{
		}

		partial void btnEditDoneAction (NSObject sender)
		{
		}

		void StartAnimation()
		{
		}

		void StopAnimation()
		{
		}

		/// <summary>
		/// Runs before every segue from this controller, so the target controller gets its data
		/// here.
		/// </summary>
		public override void PrepareForSegue (UIStoryboardSegue segue, NSObject sender)
		{
		}

		void engine_PlayStatusChanged (object s, AVStatusEventArgs e)
		{
		}

		private void InitRecordPlay ()
		{
		}
	}
}
