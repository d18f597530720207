/*
 * Shows a finished identification. The result comes from ResultItemHandler.Instance; its items
 * fill a table, and its first item fills the best-result header. One AVAudioPlayer, shared with
 * the table cells through the public player and currentPlayingButton fields, holds either the
 * user's recording or a row's clip. Each play button stops what another button started and swaps
 * the play and stop icons. A 500 ms timer drives ShowResultTip, a three-step sequence kept in
 * ResultService flags that plays the shared player from the best-result button on its second step
 * and stops the timer on its third. Leaving, backing out or opening a row stops the timer and
 * playback and clears those flags. Saving stores the result locally and, at most once per
 * ResultItemHandler, as a spotting with its own copy of the recording.
 */
using System;
using System.IO;
using Foundation;
using UIKit;
using vallera;
using System.Json;
using System.Timers;
using SQLite;
using AVFoundation;
using System.Collections.Generic;
using Google.Analytics;
using StoreKit;

namespace welleDex
{
	//welleDex.ResultViewController
	public partial class ResultViewController : UIViewController
	{
		/// <summary>
		/// Taken from ResultItemHandler in ViewDidLoad and used by every later handler.
		/// </summary>
		private Result result;
		public List<UIImage> resizedImages;
		
		/// <summary>
		/// Rebuilt from the recording in ViewDidAppear; cells replace it with their own clip, and
		/// HasRecordingPlayer swaps the recording back in.
		/// </summary>
		public AVAudioPlayer player;
		/// <summary>
		/// The button whose clip the player last started; every play handler compares against it to
		/// decide whether to stop, toggle or reload.
		/// </summary>
		public UIButton currentPlayingButton;
		/// <summary>
		/// Runs ShowResultTip every 500 ms while enabled; ViewDidAppear and the own-tip button
		/// enable it.
		/// </summary>
		System.Timers.Timer tipTimer;
		/// <summary>
		/// Cleared to 0 together with the ResultService flags at every reset in this class.
		/// </summary>
		int recordingPlayedTimes = 0;

		public ResultViewController (IntPtr handle) : base (handle)
		{
		}

		public ResultViewController() : base() {

		}

		//This happens after ResultService has been asyn processing

        public override void ViewDidLoad()
        {
            // Created disabled, so the tip sequence starts only when ViewDidAppear enables it.
            tipTimer = new System.Timers.Timer();
            tipTimer.Enabled = false;
            tipTimer.Elapsed += new ElapsedEventHandler(ShowResultTip);
            tipTimer.Interval = 500.0;
            recordingPlayedTimes = 0;

            // Items[0] is read below, so the result must hold at least one item when this view
            // loads.
            result = ResultItemHandler.Instance.result;
            resultTableView.Source = new ResultTableViewSource(result.Items, this);
            ResultItem best = result.Items[0];
            bestResultLabel.Text = best.birdId;
            bestResultImage.Image = UIImage.FromBundle(Settings.IMAGE_PATH + best.birdId);
            // For example, 73.26 shows as 73.3 and sets the bar to 0.7326.
            labelBestPercentageHit.Text = String.Format(Settings.RESULT_MATCH_TEXT, Math.Round((double)best.birdHitPercentage, 1));
            bestResultPrgBar.SetProgress(best.birdHitPercentage / 100, true);
        }

		//Own recording first, then top result
		public void ShowResultTip(object sender, ElapsedEventArgs e){
			// Timer events arrive off the main thread, so the step is posted to the main thread
			// before it touches the player and buttons.
			BeginInvokeOnMainThread (() => {
				// Step one only marks the recording as played and counts it; nothing is played on
				// this tick.
				if (ResultService.playedRecording == false) {
					if (recordingPlayedTimes > 0) {
						return;
					}
					recordingPlayedTimes++;
					ResultService.playedRecording = true;
					return;
				}
				// Step two plays whatever the shared player holds from the best-result button.
				// After ViewDidAppear that is the recording, and a clip from another button is
				// stopped first.
				if (ResultService.playedTopResult == false) {
					ResultService.playedTopResult = true;
					if (player != null) {
						if ((player.Playing) && (currentPlayingButton != bestResultPlayButton)) {
							player.Stop ();
							if (currentPlayingButton != null) {
								currentPlayingButton.SetBackgroundImage (UIImage.FromBundle (Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
							}
						}
					}
					// FromUrl gives no player for a file it cannot open.
					if (player != null && !player.Playing) {
						// On finish, the best-result icon goes back to play.
						player.FinishedPlaying += (object s, AVStatusEventArgs es) => {
							bestResultPlayButton.SetBackgroundImage (UIImage.FromBundle (Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
						};
						currentPlayingButton = bestResultPlayButton;
						bestResultPlayButton.SetBackgroundImage (UIImage.FromBundle (Settings.IMAGE_PATH + "ico-stop"), UIControlState.Normal);
						player.Play ();

						//Analytics
						var tracker = GAI.SharedInstance.DefaultTracker;
						tracker.Set (GaiConstants.ScreenName, "Result");
						tracker.Send (DictionaryBuilder.CreateEvent ("click", "Button", "top-result-audio", null).Build ());
					}

					// Set even when nothing was played, so later taps treat the player as
					// belonging to the best-result button.
					currentPlayingButton = bestResultPlayButton;

					return;
				}
				// From the third tick on both flags are set, and the sequence ends by stopping the
				// timer.
				tipTimer.Stop ();
			});	
		}

		[Action ("clickPlayOwnTipButtonAction:")]
		private void clickPlayOwnTipButtonAction(NSObject sender){
			// Restarts the sequence from step one and hides this button; the timer then replays
			// the steps.
			ResultService.playedTopResult = false;
			ResultService.playedRecording = false;
			recordingPlayedTimes = 0;
			clickPlayOwnTipButton.Hidden = true;
			tipTimer.Enabled = true;
		}

		public override void ViewDidAppear (bool animated)
		{
			base.ViewDidAppear (animated);
			// A new player is made each time the view appears, from the result's own audio path; the old
			// one is released.
			if (player != null)
				player.Dispose ();
			player = AVAudioPlayer.FromUrl(NSUrl.FromFilename(result.PathToAudio));
			// Each appearance starts the tip sequence again on the freshly made player.
			tipTimer.Enabled = true;

			//Analytics
			var tracker = GAI.SharedInstance.DefaultTracker;
			tracker.Set (GaiConstants.ScreenName, "Result");
			tracker.Send (DictionaryBuilder.CreateScreenView ().Build ());
		}

		public override void ViewWillDisappear (bool animated)
		{
			base.ViewWillDisappear (animated);
			// Leaving by any path stops the timer, resets the sequence and stops playback.
			// backButtonAction and OpenRowItem repeat these steps before they navigate.
			tipTimer.Stop();
			recordingPlayedTimes = 0;
			ResultService.playedRecording = false;
			ResultService.playedTopResult = false;
			if (player != null) {
				if (player.Playing) {
					player.Stop();
				}
			}
		}

		//Back button
		[Action ("backButtonAction:")]
		private void backButtonAction(NSObject sender){
			tipTimer.Stop();
			recordingPlayedTimes = 0;
			ResultService.playedRecording = false;
			ResultService.playedTopResult = false;
			if (player != null) {
				if (player.Playing) {
					player.Stop();
				}
			}
			this.Leave ();
		}

		//Clicking on one of result rows
		public void OpenRowItem(NSIndexPath indexPath){
			tipTimer.Stop();
			recordingPlayedTimes = 0;
			ResultService.playedRecording = false;
			ResultService.playedTopResult = false;
			if (player != null) {
				if (player.Playing) {
					player.Stop();
				}
			}
			// The row index maps into result.Items, the same list the table source shows.
			GoToResult (result.Items [indexPath.Row]);
		}

		/// <summary>
		/// When Result.GetResult finds a stored result for the item's ResultId, the archive page
		/// opens for the bird named by ResultVar. When none is stored, the
		/// RETURN_TO_MAIN_SCREEN_FROM_RESULT segue runs.
		/// </summary>
		private void GoToResult(ResultItem r){
			Result resultCurrent = Result.GetResult(r.ResultId);
			if (resultCurrent == null) {
				PerformSegue(Settings.RETURN_TO_MAIN_SCREEN_FROM_RESULT, this);
			} else {
				ArchiveSingleBirdViewController vc = Storyboard.InstantiateViewController ("ArchiveSingleBirdViewController") as ArchiveSingleBirdViewController;
				vc.SetBird (Bird.GetByName(r.ResultVar));
				NavigationController.PushViewController (vc, true);
			}
		}

		//Top Result Play Button
		[Action ("bestResultButtonAction:")]
		private void bestResultButtonAction(NSObject sender){
			// A clip started by another button is stopped first, and that button's icon is reset.
			if (player != null) {
				if ((player.Playing) && (currentPlayingButton != bestResultPlayButton)) {
					player.Stop();
					if (currentPlayingButton != null) {
						currentPlayingButton.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
					}
				}
			}
			// HasRecordingPlayer swaps the recording back in after a cell's clip; the method
			// returns when there is no player.
			if (!HasRecordingPlayer ())
				return;
			// An idle player starts from this button with the stop icon and logs the click; a
			// playing one is stopped below.
			if (!player.Playing) {
				player.FinishedPlaying += (object s, AVStatusEventArgs e) => {
					bestResultPlayButton.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
				};
				currentPlayingButton = bestResultPlayButton;
				bestResultPlayButton.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-stop"), UIControlState.Normal);
				player.Play ();

				//Analytics
				var tracker = GAI.SharedInstance.DefaultTracker;
				tracker.Set (GaiConstants.ScreenName, "Result");
				tracker.Send (DictionaryBuilder.CreateEvent ("click", "Button", "top-result-audio", null).Build ());
				return;
			}

			if (player.Playing) {
				player.Stop ();
				bestResultPlayButton.SetBackgroundImage (UIImage.FromBundle (Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
				return;
			}
			player.Play ();
		}

		/// <summary>
		/// After a cell's clip the shared player gets the recording again. False when there is no player,
		/// as FromUrl gives none for a file it cannot open.
		/// </summary>
		bool HasRecordingPlayer (){
			// The recording is reloaded only when a cell's button owns the player, because both
			// header buttons play the same recording file.
			if (currentPlayingButton != null && currentPlayingButton != bestResultPlayButton && currentPlayingButton != playRecordingButton)
				player = AVAudioPlayer.FromUrl (NSUrl.FromFilename (result.PathToAudio));
			return player != null;
		}

		//Own recording play buttonn
		[Action ("playRecordingButtonAction:")]
		private void playRecordingButtonAction(NSObject sender){
			// Works like the best-result action, but with this button's icon and the record-audio
			// analytics label.
			if (player != null) {
				if ((player.Playing) && (currentPlayingButton != playRecordingButton)) {
					player.Stop();
					if (currentPlayingButton != null) {
						currentPlayingButton.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
					}
				}
			}
			if (!HasRecordingPlayer ())
				return;
			if (!player.Playing) {
				player.FinishedPlaying += (object s, AVStatusEventArgs es) => {
					playRecordingButton.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
				};
				currentPlayingButton = playRecordingButton;
				playRecordingButton.SetBackgroundImage(UIImage.FromBundle(Settings.IMAGE_PATH + "ico-stop"), UIControlState.Normal);
				player.Play ();

				//Analytics
				var tracker = GAI.SharedInstance.DefaultTracker;
				tracker.Set (GaiConstants.ScreenName, "Result");
				tracker.Send (DictionaryBuilder.CreateEvent ("click", "Button", "record-audio", null).Build ());
				return;
			}

			if (player.Playing) {
				player.Stop ();
				playRecordingButton.SetBackgroundImage (UIImage.FromBundle (Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
				return;
			}
			player.Play ();
		}

		//Clicking ok in the "report results" cell
		[Action ("resultReportOKButtonAction:")]
		private void resultReportOKButtonAction(NSObject sender){

			//Analytics
			var tracker = GAI.SharedInstance.DefaultTracker;
			tracker.Set (GaiConstants.ScreenName, "Result");
			tracker.Send (DictionaryBuilder.CreateEvent ("click", "Button", "ok", 69L).Build ());

			// Both save paths hide the save button and store the result before adding the
			// spotting.
			saveResultButton.Hidden = true;
			result.Save ();
			// The post carries uuid, location, type "result" and ref. ref holds the stored form's
			// name, and the stored form itself sits under that same name. If jo["name"] is N, then
			// ref is N and key N holds jo.
			dynamic resultPost = new JsonObject ();
			resultPost ["uuid"] = Settings.UUID;
			resultPost ["location"] = Settings.Location;
			resultPost ["type"] = "result";
			JsonObject jo = result.PrepareForStorage ();
			resultPost ["ref"] = jo ["name"];
			resultPost [jo ["name"]] = jo;
			// The report is posted to SUBMIT_URL before the spotting is saved.
			new RestService (Settings.SUBMIT_URL).executePost (resultPost);
			SaveResultInSpotting ();
		}

		[Action ("saveResultAction:")]
		private void saveResultAction(NSObject sender){
			// Saves locally and as a spotting without posting the report.
			saveResultButton.Hidden = true;
			result.Save ();
			SaveResultInSpotting ();
		}

		/// <summary>
		/// Keeps the result once as a spotting of its best bird, at the last GPS fix, with its own copy of the
		/// recording (the recorder slots are written over by the next recording); it is posted to the spotting service.
		/// </summary>
		private void SaveResultInSpotting (){
			ResultItemHandler handler = ResultItemHandler.Instance;
			// The flag lives on the shared handler, so the OK and save buttons together add only
			// one spotting per handler.
			if (handler.resultSavedInSpotting)
				return;
			handler.resultSavedInSpotting = true;
			Bird bird = Bird.GetByName (result.Items [0].birdId);
			// A recordingId of R gives AppPath/R.wav; the copy overwrites an existing file of that
			// name.
			string recording = Path.Combine (Services.AppPath, handler.recordingId);
			File.Copy (result.PathToAudio, recording + ".wav", true);
			SpottingModel spotting = new SpottingModel (bird.Name, "", bird.Id, recording) {
				latitude = LocationManager.latitude, longitude = LocationManager.longitude, result = result
			};
			// The database save and sync is started and the spotting is added to SpottingsHandler
			// without waiting for it.
			spotting.SaveAndSyncDBAsync ();
			SpottingsHandler.Instance.AddSpotting (spotting);
		}

		private void ShowMySpottingViewController (){
			PerformSegue (Settings.SHOW_MY_SPOTTING_SEGUE_FROM_RESULT, this);
		}
	}
}
