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
		public Result result;
		AudioQueueRecorder audioQueueRecorder;

		public RecordViewController (IntPtr handle) : base (handle)
		{
			// Note: this .ctor should not contain any initialization logic.
		}

		//New last 20 sec and then save and send
		[Action ("btnSaveAction:")]
		private void btnSaveAction(NSObject sender){
			uploadTimer1.Stop();
			// Time left in the current 20-second cycle, counting uploadTimerCount in 0.1 s ticks;
			// at 57 ticks, 20 - 57 * 0.1 = 14.3 s.
			double recordingTimeLeft = 20.0 - (uploadTimerCount % 200) * 0.1;
			// Spreads the remaining time over 20 animation steps, so 14.3 s gives a tick every 715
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

		void ResetRecorderStuff()
		{
			recorderCounter = new int[] { 0, 0, 0, 0 };
			recording = false;
			numberOfUploads = 0;
			result = null;
		}

		void StartRecord()
		{
			recording = true;
			recordingStartTime = DateTime.Now.ToString();
			recorder[Settings.uploadCounter] = new Recorder(Settings.uploadCounter);
			recorder[Settings.uploadCounter].Record(recorderCounter[Settings.uploadCounter]++);
			audioQueueRecorder = new AudioQueueRecorder(this);
			audioQueueRecorder.Start();
			Analytics.StartRecording();

			// 20 animation steps per 20-second part; each step turns the wheel and counts its time in
			// uploadTimerCount, in 0.1 s ticks.
			circleAnimation = true;
			animationTimer = new System.Timers.Timer(1000);
			animationTimer.Elapsed += (s, e) => {
				uploadTimerCount += (int)(animationTimer.Interval / 100);
				animationCounter++;
				InvokeOnMainThread(delegate {
					if (circleAnimation) {
						circleRotation += 18;
						circleImage.Transform = CGAffineTransform.MakeRotation((float)(circleRotation * Math.PI / 180f));
					}
				});
			};
			animationTimer.Start();

			uploadTimer1 = new System.Timers.Timer(20000);
			uploadTimer1.Elapsed += new ElapsedEventHandler(OnUploadTimerEvent);
			uploadTimer1.Enabled = true;
			uploadTimerCount = 0;
		}

		void StopRecord()
		{
			recording = false;
			circleAnimation = false;
			uploadTimer1.Stop();
			animationTimer.Stop();
			audioQueueRecorder.Stop();
			recorder[Settings.uploadCounter].StopRecorder();
			StopAnimation();
			Analytics.StopRecording();
		}

		//Called by the AudioQueueRecorder's thread when it ends the recording
		public void StopRecording()
		{
			InvokeOnMainThread(delegate {
				if (recording) {
					StopRecord();
				}
			});
		}

		//A part is finished every 20 seconds (after a save, after the time left of that part)
		public void OnUploadTimerEvent(Object sender, ElapsedEventArgs e)
		{
			InvokeOnMainThread(delegate {
				if (!recording) {
					return;
				}
				uploadTimer1.Interval = 20000;
				Upload(Settings.uploadCounter, false);
				if (Settings.uploadCounter < 3) {
					Settings.uploadCounter++;
				} else {
					Settings.uploadCounter = 0;
				}
				uploadTimerCount = 0;
				StopAnimation();
			});
		}

		void StopAnimation()
		{
			animationCounter = 0;
			circleRotation = 0;
			InvokeOnMainThread(delegate {
				circleImage.Transform = CGAffineTransform.MakeRotation(0);
			});
		}

		//Ends the part in this slot, goes on recording in the next slot and sends the part
		async void Upload(int slot, bool final)
		{
			Recorder part = recorder[slot];
			int next = (slot + 1) % 4;
			// After a stop the part is already stopped, and no next part starts.
			if (recording) {
				part.StopRecorder();
				recorder[next] = new Recorder(next);
				recorder[next].Record(recorderCounter[next]++);
			}
			numberOfUploads++;
			ShowResult(await ResultService.Upload(part.recordedFile, null, numberOfUploads, final));
		}

		//rawData null means the last call
		public async void CallService(short[] rawData)
		{
			numberOfUploads++;
			ShowResult(await ResultService.Upload(null, rawData, numberOfUploads, rawData == null));
		}

		//The first answer with a bird ends the recording and opens the result screen
		void ShowResult(Result answer)
		{
			if (answer.items == null || answer.items.Count == 0) {
				return;
			}
			InvokeOnMainThread(delegate {
				if (result != null) {
					return;
				}
				result = answer;
				if (recording) {
					StopRecord();
				}
				if (result.PathToAudio == null) {
					result.PathToAudio = recorder[Settings.uploadCounter].recordedFile;
				}
				var resultViewController = Storyboard.InstantiateViewController("ResultViewController") as ResultViewController;
				NavigationController.PushViewController(resultViewController, true);
			});
		}
	}
}
