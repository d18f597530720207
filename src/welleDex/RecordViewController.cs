using System;
using Foundation;
using UIKit;
using vallera;
using System.Json;
using AVFoundation;
using System.Timers;
using Newtonsoft.Json;
using CoreGraphics;
using Google.Analytics;

namespace welleDex
{
	//welleDex.RecordViewController
	public partial class RecordViewController : UIViewController
	{
		//variables have to be here so that the UnwindToRecordView method can set recordingStartTime etc
		private Recorder[] recorder = new Recorder[4];
		private int[] recorderCounter = new int[] { 0, 0, 0, 0 };
		bool recording = false;
		System.Timers.Timer uploadTimer1;
		System.Timers.Timer animationTimer;
		int animationCounter;
		int uploadTimerCount;
		string recordingStartTime;
		int numberOfUploads;
		float circleRotation = 0;
		bool circleAnimation = false;

		UIImage statusBackgroundImg;

		public AVAudioPlayer player;

		public RecordViewController (IntPtr handle) : base (handle)
		{
			// Note: this .ctor should not contain any initialization logic.
		}

		//New last 20 sec and then save and send
		[Action ("btnSaveAction:")]
		private void btnSaveAction(NSObject sender){
			uploadTimer1.Stop();
			// Time left in the current 20-second cycle, counting uploadTimerCount in 0.1 s ticks;
			// at 57 ticks, 20 - 17 * 0.1 = 18.3 s.
			double recordingTimeLeft = 20.0 - (uploadTimerCount % 20) * 0.1;
			// Spreads the remaining time over 20 animation steps, so 18.3 s gives a tick every 915
			// ms.
			animationTimer.Interval = recordingTimeLeft * 1000 / 20.0;
			animationTimer.Start();
			// A fresh timer is built so the next upload fires after the remaining time, not a full
			// cycle.
			uploadTimer1 = new System.Timers.Timer();
			uploadTimer1.Elapsed += new ElapsedEventHandler(OnUploadTimerEvent);
			uploadTimer1.Interval = recordingTimeLeft * 1000;
			uploadTimer1.Enabled = true;
			Upload(Settings.uploadCounter, true);
			// uploadCounter cycles 0..3, one slot for each of the four recorders.
			if (Settings.uploadCounter < 3) {
				Settings.uploadCounter++;
			} else {
				Settings.uploadCounter = 0;
			}
			// The tick count restarts, so the next save measures from this upload.
			uploadTimerCount = 0;
			StopAnimation();
			statusLabel.Text = Settings.RECORDING_RANDOM_TEXT_1;
		}

		public void PlayRecordedAudio()
		{
			player.PrepareToPlay();
			player.Play();
		}

		[Action ("recordButtonAction:")]
		private void recordButtonAction (NSObject sender) {
			// The same button toggles recording; a new recording always clears recorder state
			// first.
			if (recording) {
				StopRecord();
			} else {
				ResetRecorderStuff();
				StartRecord();
			}
		}
	}
}
