/*
 * Shows one bird's common name, Latin name, description and bundled image, and lets the user step
 * through all birds by swiping anywhere on the view. The swipes wrap around at either end through
 * the Bird lookups. SetBird must be called before the view appears, because ViewWillAppear calls
 * ShowBird, which reads the bird field. The play button toggles one AVAudioPlayer for the shown
 * bird's sound. Dropping that player to null on stop or on finish makes the next tap load
 * whichever bird is shown then. The back button and every segue detach both swipe recognizers
 * before the screen is left.
 */
using System;
using System.Linq;
using Foundation;
using UIKit;
using vallera;
using AVFoundation;
using Google.Analytics;

namespace welleDex
{
	//welleDex.ArchiveSingleBirdViewController
	public partial class ArchiveSingleBirdViewController : UIViewController
	{
		/// <summary>
		/// The bird on screen; set by SetBird and replaced on each swipe, and read by ShowBird and
		/// the play action.
		/// </summary>
		private vallera.Bird bird;
		/// <summary>
		/// Null whenever no sound is loaded; the play action uses that to decide between loading a
		/// new file and toggling the existing one.
		/// </summary>
		private AVAudioPlayer player;
		private UISwipeGestureRecognizer swipeRightGestureRecognizer;
		private UISwipeGestureRecognizer swipeLeftGestureRecognizer;

		public ArchiveSingleBirdViewController (IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// ResultViewController.GoToResult calls this before pushing the controller, so the bird is
		/// in place by ViewWillAppear.
		/// </summary>
		public void SetBird(vallera.Bird _bird){
			bird = _bird;
		}

		//Nav strip buttons to jump from bird to bird
		public override void ViewDidLoad(){
			//so we can get a swipe from the side of the screen so we don't have to grab the scrollview exactly
			swipeLeftGestureRecognizer = new UISwipeGestureRecognizer((act) => {
				UpdateLeft();
			});
			// A leftward swipe steps to the previous bird, and a rightward one to the next.
			swipeLeftGestureRecognizer.Direction = UISwipeGestureRecognizerDirection.Left;
			swipeRightGestureRecognizer = new UISwipeGestureRecognizer((act) => {
				UpdateRight();
			});
			swipeRightGestureRecognizer.Direction = UISwipeGestureRecognizerDirection.Right;
			View.AddGestureRecognizer(swipeLeftGestureRecognizer);
			View.AddGestureRecognizer(swipeRightGestureRecognizer);

			//New icons
			btnSingleBirdPlaySound.SetBackgroundImage(UIImage.FromBundle("ico-play-800"), UIControlState.Normal);
			btnSingleBirdPlaySound.SetTitle("", UIControlState.Normal);
			btnSingleBirdBack.SetBackgroundImage(UIImage.FromBundle("ico-ArrowBack-800"), UIControlState.Normal);
			btnSingleBirdBack.SetTitle("", UIControlState.Normal);
		}

		/// <summary>
		/// GetPrevById gives null at the start of the list, so a left swipe from the first bird
		/// wraps to the last one.
		/// </summary>
		private void UpdateLeft(){
			Bird tmp = Bird.GetPrevById(bird.Id);
			if (tmp == null) {
				tmp = Bird.GetLastBird();
			}
			bird = tmp;
			ShowBird();
		}

		/// <summary>
		/// Mirrors UpdateLeft: past the last bird, GetNextById gives null and the first bird is
		/// shown.
		/// </summary>
		private void UpdateRight(){
			Bird tmp = Bird.GetNextById(bird.Id);
			if (tmp == null) {
				tmp = Bird.GetFirstBird();
			}
			bird = tmp;
			ShowBird();
		}

		public override void ViewWillAppear (bool animated)
		{
			base.ViewWillAppear (animated);
			// Refreshing on every appearance shows whichever bird was set, even one set after the
			// view loaded.
			ShowBird();
		}

		private void ShowBird(){
			labelHeader.Text = bird.Name;
			labelSingleBirdName.Text = bird.Latin;
			textSingleBirdDesc.Text = bird.Description;
			// The image file is looked up as Settings.IMAGE_PATH followed by the bird's
			// ImageFilename.
			imgSingleBird.Image = UIImage.FromBundle(Settings.IMAGE_PATH + bird.ImageFilename);
		}

		public override void ViewDidAppear (bool animated)
		{
			base.ViewDidAppear (animated);

			//Analytics
			var tracker = GAI.SharedInstance.DefaultTracker;
			tracker.Set (GaiConstants.ScreenName, "Archived Single Bird Page");
			tracker.Send (DictionaryBuilder.CreateScreenView ().Build ());
		}

		//Play button
		[Action ("btnSingleBirdPlaySoundAction:")]
		private void btnSingleBirdPlaySoundAction(NSObject sender){
			// With no player, the current bird's audio is loaded and started at once; when FromUrl
			// yields null, the tap does nothing and the icon stays on play.
			if (player == null) {
				player = AVAudioPlayer.FromUrl(NSUrl.FromFilename(Settings.AUDIO_PATH + bird.AudioFilename));
				if (player != null) {
					player.FinishedPlaying += (object s, AVStatusEventArgs e) => {
						btnSingleBirdPlaySound.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-play-128"), UIControlState.Normal);
						// As after a stop, the next tap loads the file of the bird then shown.
						player = null;
					};
					player.Play();
					btnSingleBirdPlaySound.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-stop-128"), UIControlState.Normal);
				}
				return;
			}
			// A tap while playing stops the sound, restores the play icon and drops the player, so
			// the next tap reloads the file.
			if (player.Playing) {
				player.Stop();
				btnSingleBirdPlaySound.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-play-128"), UIControlState.Normal);
				player = null;
				return;
			}
			// A player that exists but is idle is prepared and played again, showing the stop
			// icon.
			btnSingleBirdPlaySound.SetBackgroundImage (UIImage.FromBundle (Settings.IMAGE_PATH + "ico-stop-128"), UIControlState.Normal);
			player.PrepareToPlay();
			player.Play();
		}

		//Back button
		[Action ("btnSingleBirdBackAction:")]
		private void btnSingleBirdBackAction(NSObject sender){
			// Both recognizers are detached and set to null before Leave, so a later
			// PrepareForSegue skips them through its null checks.
			if (swipeLeftGestureRecognizer != null) {
				View.RemoveGestureRecognizer (swipeLeftGestureRecognizer);
				swipeLeftGestureRecognizer = null;
			}
			if (swipeRightGestureRecognizer != null) {
				View.RemoveGestureRecognizer (swipeRightGestureRecognizer);
				swipeRightGestureRecognizer = null;
			}
			this.Leave ();
		}

		/// <summary>
		/// Any segue out also detaches the swipes; the null checks let this method and the back
		/// action run in either order without removing a recognizer twice.
		/// </summary>
		public override void PrepareForSegue (UIStoryboardSegue segue, Foundation.NSObject sender)
		{
			if (swipeRightGestureRecognizer != null) {
				View.RemoveGestureRecognizer (swipeRightGestureRecognizer);
				swipeRightGestureRecognizer = null;
			}
			if (swipeLeftGestureRecognizer != null) {
				View.RemoveGestureRecognizer (swipeLeftGestureRecognizer);
				swipeLeftGestureRecognizer = null;
			}
		}
	}
}
