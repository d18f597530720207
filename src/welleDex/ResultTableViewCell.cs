/*
 * Fills one result row with a bird name, a match percentage shown as text and as a progress bar,
 * and a bird image. The frames are laid out by hand for screens 320 points wide or less and for
 * wider ones. The row's play button shares the ResultViewController's single player and
 * currentPlayingButton with the other rows and the controller's own buttons. Starting one clip
 * therefore stops another and resets that button's icon. UpdateCell must run before a tap, because
 * it sets the audio path and the controller reference the action uses.
 */
using System;
using Foundation;
using UIKit;
using AVFoundation;
using Google.Analytics;
using vallera;

namespace welleDex
{
	//welleDex.ResultTableViewCell
	public partial class ResultTableViewCell : UITableViewCell
	{
		/// <summary>
		/// File played by this row's button, set by UpdateCell.
		/// </summary>
		private string audioPath;
		/// <summary>
		/// The row index passed in by ResultTableViewSource.
		/// </summary>
		int resultNumber;
		ResultViewController resultViewController;

		public ResultTableViewCell() : base (){
		}

		public ResultTableViewCell(IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// resultMatch is a percentage from 0 to 100. For example, 87.46 shows as 87.5 through
		/// RESULT_MATCH_TEXT and fills the bar to 0.8746.
		/// </summary>
		public void UpdateCell(string birdName, float resultMatch, UIImage birdImage, string pathToAudio, ResultViewController rvc, int cellNumber){

			labelBirdName.Text = birdName;
			labelBirdName.TranslatesAutoresizingMaskIntoConstraints = true;
			nfloat width = UIScreen.MainScreen.Bounds.Width;

			//Buttons and bird imge on working data
			labelPercentageHit.Text = String.Format (Settings.RESULT_MATCH_TEXT, Math.Round((double)resultMatch, 1));
			audioPath = pathToAudio;
			imgBird.Image = birdImage;

			//same as before in the Android version we pass this cellNumber to the conroller and based on this number we will save
			//the result image
			resultNumber = cellNumber;

			//Width for resizing bird image
			nfloat imgWidth = 120.0f;
			// Screens 320 points wide or less get a 100-point image; wider screens get 120.
			if (width <= 320) {
				imgWidth = 100.0f;
			} else {
				imgWidth = 120.0f;
			}

			imgBird.Frame = new CoreGraphics.CGRect (15,18, imgWidth, imgWidth);

			//Bar under each result item
			labelBirdName.Frame = new CoreGraphics.CGRect (imgWidth + 50, 10, 200, 40);
			labelPercentageHit.TranslatesAutoresizingMaskIntoConstraints = true;
			labelPercentageHit.Frame = new CoreGraphics.CGRect (imgWidth + 50, 40, 200, 40);
			prgsbarResultMatch.TranslatesAutoresizingMaskIntoConstraints = true;
			// The bar fills what is left of the row. On a 375-point screen with a 120 image it is
			// 375 - 120 - 120 = 135 wide. The labels and bar start 50 points right of the image.
			prgsbarResultMatch.Frame = new CoreGraphics.CGRect (imgWidth + 50, 76, width - imgWidth - 120, 40);
			prgsbarResultMatch.SetProgress(resultMatch / 100, true);

			resultViewController = rvc;
		}
			
		//Play button
		[Action ("btnPlaySoundAction:")]
		private void btnPlaySoundAction(NSObject sender){
			// Each tap also advances the controller's tip sequence one step. That step is queued
			// with BeginInvokeOnMainThread, so it runs after this handler returns.
			resultViewController.ShowResultTip (null, null);

			// When another button's clip is playing, it is stopped and that button's icon is set
			// back to play.
			if (resultViewController.player != null) {
				if ((resultViewController.player.Playing) && (resultViewController.currentPlayingButton != btnPlaySound)) {
					resultViewController.player.Stop();
					if (resultViewController.currentPlayingButton != null) {
						resultViewController.currentPlayingButton.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
					}
				}
			}
			// The first tap, and a tap after another button's clip, loads this cell's audio into the
			// shared player.
			if (resultViewController.player == null || resultViewController.currentPlayingButton != btnPlaySound) {
				// Replaces the shared player with this row's clip; when FromUrl yields null,
				// nothing plays and the method returns. On finish, this row's icon goes back to
				// play.
				resultViewController.player = AVAudioPlayer.FromUrl (NSUrl.FromFilename(audioPath));
				if (resultViewController.player != null) {
					resultViewController.player.FinishedPlaying += (object s, AVStatusEventArgs e) => {
						btnPlaySound.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
					};
					resultViewController.player.Play();
					// Marks this row as the player's owner, so the next tap here toggles instead
					// of reloading.
					resultViewController.currentPlayingButton = btnPlaySound;
					btnPlaySound.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-stop"), UIControlState.Normal);

					//Analytics
					var tracker = GAI.SharedInstance.DefaultTracker;
					tracker.Set (GaiConstants.ScreenName, "Best Result");
					tracker.Send (DictionaryBuilder.CreateEvent ("click", "Button", "best-result-audio", null).Build ());
				}
				return;
			}
			// The same row tapped again with its clip loaded: a playing clip is stopped with the
			// play icon restored. Otherwise it plays again with the stop icon, and the click is
			// logged.
			if (resultViewController.player.Playing) {
				resultViewController.player.Stop();
				resultViewController.currentPlayingButton.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
				return;
			} else {
				resultViewController.currentPlayingButton = btnPlaySound;
				btnPlaySound.SetBackgroundImage (UIImage.FromBundle (Settings.IMAGE_PATH + "ico-stop"), UIControlState.Normal);
				resultViewController.player.Play();

				//Analytics
				var tracker = GAI.SharedInstance.DefaultTracker;
				tracker.Set (GaiConstants.ScreenName, "Best Result");
				tracker.Send (DictionaryBuilder.CreateEvent ("click", "Button", "best-result-audio", null).Build ());
			}
		}
	}
}
