/*
 * Runs the start screen. It rotates a circle image, polls the data service for a notification and
 * presents the bird index and scenario screens. When the view appears, a 10 second timer starts
 * checking for notifications. Each new notification is written into the notification view, which
 * ToggleNotification opens, closes or follows on tap, and an optional one-shot timer hides it
 * again. Timer callbacks run off the main thread, so UI changes and rotationAngle changes go
 * through InvokeOnMainThread. The recorder part works on four slots: StartRecord sets a 3 second
 * timer that uploads each slot whose counter is above zero and numbers the uploads in order.
 */
using Foundation;
using System;
using UIKit;
using vallera;
using AVFoundation;
using GoogleAnalytics.iOS;
using Newtonsoft.Json;
using System.IO;
using System.Timers;
using CoreLocation;
using CoreGraphics;
using AudioToolbox;

namespace welleDex
{
	[Register ("IntroSceneViewController")]
	public partial class IntroSceneViewController : UIViewController
	{
		/// <summary>
		/// Slots read by the upload timer at indices 0 to 3 and by PlayRecordedAudio in order.
		/// </summary>
		Recorder[] recorder;
		/// <summary>
		/// Per-slot counts; a slot is uploaded only when its count is above zero, and
		/// ResetRecorderStuff sets all four to zero.
		/// </summary>
		int[] recorderCounter;
		bool recording;
		System.Timers.Timer uploadTimer1;
		/// <summary>
		/// Slot index the upload timer handles next, from 0 up to 3.
		/// </summary>
		int uploadTimerCount;
		string recordingStartTime;
		/// <summary>
		/// Running number passed with each upload, starting from 1 after a reset.
		/// </summary>
		int numberOfUploads;
		int animationCounter;
		System.Timers.Timer animationTimer;
		System.Timers.Timer showNotificationTimer;
		System.Timers.Timer notificationTimer;
		/// <summary>
		/// Circle rotation in degrees, kept below 360 by the modulo after each step.
		/// </summary>
		float rotationAngle;
		bool idleAnimationStarted;
		AQRecorder audioRecorder;
		public AVAudioPlayer player;
		UISwipeGestureRecognizer swipeRightGestureRecognizer;
		UISwipeGestureRecognizer swipeLeftGestureRecognizer;
		UITapGestureRecognizer tapGestureRecognizer;
		NSObject notification;
		/// <summary>
		/// Last notification taken from the service. Its id is compared to skip repeats, and it
		/// supplies the text, link, image and display time.
		/// </summary>
		vallera.Notification currentNotification;

		[Outlet]
		UIButton btnBirdIndexOutlet { get; set; }

		[Outlet]
		UIButton btnMySpottingsOutlet { get; set; }

		[Outlet]
		UIButton btnNotification { get; set; }

		[Outlet]
		UIButton btnValleRaLogoOutlet { get; set; }

		[Outlet]
		UIImageView circleImage { get; set; }

		[Outlet]
		UIImageView NotificationImageViewTypeOutlet { get; set; }

		[Outlet]
		UILabel NotificationLabelOutlet { get; set; }

		[Outlet]
		UIImageView statusBackgroundImage { get; set; }

		[Outlet]
		UILabel statusInfoLabel { get; set; }

		[Outlet]
		UIView viewMenu { get; set; }

		[Outlet]
		NotificationView ViewNotificationOutlet { get; set; }

		public IntroSceneViewController(IntPtr handle) : base(handle)
		{
		}

		int firstTime { get; set; }

		public override void ViewDidLoad()
		{
			base.ViewDidLoad ();

			// Shifts the menu 300 points to the right of its storyboard position.
			viewMenu.Center = new CGPoint(viewMenu.Center.X + 300, viewMenu.Center.Y);
			ViewNotificationOutlet.Close();

            // Reports this screen to Google Analytics as a screen view.
            var tracker = GAI.SharedInstance.GetTracker ("MyTrackingID");
			tracker.Set (GAIConstants.ScreenName, "FirstScreen");
			var builder = GAIDictionaryBuilder.CreateScreenView ();
			tracker.Send (builder.Build ());
		}

       
        public override void ViewWillAppear(bool animated)
        {
            this.NavigationController.SetNavigationBarHidden(true, true);
        }

        void TapNotification()
        {
            this.ToggleNotification(false);
        }

        public override void ViewDidAppear(bool animated)
        {
            this.NavigationController.SetNavigationBarHidden(true, true);

			// Turns the circle by a single 0.2 degree step.
			StartIdleAnimation();

            // A new 10 second repeating check is made on each appearance, and ViewDidDisappear
            // turns it off.
            notificationTimer = new System.Timers.Timer(10000);
            notificationTimer.Elapsed += OnCheckNotificationTimerEvent;
            notificationTimer.Enabled = true;
        }

        public override void ViewDidDisappear(bool animated)
        {
            notificationTimer.Enabled = false;
        }

		[Action ("btnNotificationAction:")]
		void btnNotificationAction(NSObject sender)
		{
			this.ToggleNotification(false);
		}

		/// <summary>
		/// Runs when a notification's display time is over; a forced hide only closes and never
		/// counts as a click.
		/// </summary>
		public void OnHideNotificationTimerEvent(Object sender, System.Timers.ElapsedEventArgs e)
		{
            this.ToggleNotification(true);
		}
        
        /// <summary>
        /// Asks the data service for the current notification and shows it when it is new.
        /// </summary>
        public async void OnCheckNotificationTimerEvent(Object sender, System.Timers.ElapsedEventArgs e)
        {
            vallera.Notification current;
            try
            {
                // A failed request or bad JSON is logged and the check ends, so the next tick
                // simply tries again.
                var json = await new NetworkHandler().Get(Globals.Instance.getdataServiceURL + "task=getnotification");
                current = JsonConvert.DeserializeObject<vallera.Notification>(json);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Notification check failed: " + ex.Message);
                return;
            }
            // Skips empty results and the notification already held, judged by id, so the same
            // message is not shown again every 10 seconds.
            if (current == null || string.IsNullOrEmpty(current.text) || (currentNotification != null && currentNotification.id == current.id))
                return;
            currentNotification = current;
            InvokeOnMainThread(delegate
            {
                NotificationLabelOutlet.Text = current.text;
                ShowNotificationIcon();
            });
            // These run one after the other on the main thread: the first closes any shown
            // notification without a click, and the second finds the view closed with
            // currentNotification set and opens the new one.
            ToggleNotification(true);
            ToggleNotification(false);
        }

        /// <summary>
        /// A tap on the shown notification opens it and hides it; a tap while it is hidden shows
        /// the current one again. forceHide only hides.
        /// </summary>
        void ToggleNotification(Boolean forceHide) {
            InvokeOnMainThread(delegate
            {
                // When the view is shown, a normal tap follows the link, then the auto-hide timer
                // is stopped and the view closes.
                if (!ViewNotificationOutlet.Hidden)
                {
                    if (!forceHide)
                        ClickNotification();
                    if (showNotificationTimer != null)
                        showNotificationTimer.Enabled = false;
                    ViewNotificationOutlet.Close();
                    Analytics.HideNotification();
                }
                else if (!forceHide && currentNotification != null)
                {
                    // When the view is hidden, it opens only if a notification has been received;
                    // a forced hide does nothing here.
                    ViewNotificationOutlet.Open();
                    Analytics.ShowNotification();
                    if (currentNotification.timer > 0)
                    {
                        // Display time is in seconds; e.g. a timer of 8 gives 8000 ms, and
                        // AutoReset false makes it fire only once.
                        showNotificationTimer = new System.Timers.Timer(currentNotification.timer * 1000);
                        showNotificationTimer.AutoReset = false;
                        showNotificationTimer.Elapsed += OnHideNotificationTimerEvent;
                        showNotificationTimer.Enabled = true;
                    }
                }
            });
		}

		/// <summary>
		/// Counts the click by the notification's text and opens its link when one is given; it
		/// needs currentNotification to be set.
		/// </summary>
		void ClickNotification () {
            Analytics.ClickNotification(currentNotification.text);
            if (!string.IsNullOrEmpty(currentNotification.url))
                UIApplication.SharedApplication.OpenUrl(NSUrl.FromString(currentNotification.url));
		}

		void ShowNotificationIcon () {
            // Decodes the base64 image text into the icon; a missing notification or an empty
            // image leaves no icon.
            NotificationImageViewTypeOutlet.Image = string.IsNullOrEmpty(currentNotification?.base64image) ? null
                : UIImage.LoadFromData(NSData.FromArray(Convert.FromBase64String(currentNotification.base64image)));
		}

		/// <summary>
		/// Stops the timer started by StartAnimation; animationTimer is null until StartAnimation
		/// has run.
		/// </summary>
		void StopAnimation () {
			animationTimer.Enabled = false;
		}

		/// <summary>
		/// Asks through an alert. The OK action sets the tracker's screen name and presents the
		/// bird index screen, and cancel just closes the alert.
		/// </summary>
		void ShowRegister () {

			UIAlertController alertController = UIAlertController.Create("ValleRa", "Für den Wettbewerb registrieren?", UIAlertControllerStyle.Alert);

			UIAlertAction okAction = UIAlertAction.Create("Ok", UIAlertActionStyle.Default, (UIAlertAction obj) =>
				{
							var tracker = GAI.SharedInstance.GetTracker ("MyTrackingID");
							//set screen name
							tracker.Set (GAIConstants.ScreenName, "Registration");
							var appBirdController = this.Storyboard.InstantiateViewController("BirdsViewController") as BirdsViewController;
							this.PresentViewController(appBirdController, true, null);
				}
			);
			alertController.AddAction(okAction);

			UIAlertAction cancelAction = UIAlertAction.Create("Abbrechen", UIAlertActionStyle.Cancel, null);
			alertController.AddAction(cancelAction);

			PresentViewController(alertController, true, null);
		}
        
		/// <summary>
		/// Runs a single step, adding 0.2 degrees on the main thread; it has no timer of its own.
		/// </summary>
		void StartIdleAnimation () {
			InvokeOnMainThread(delegate
                {
                    circleImage.Transform = CGAffineTransform.MakeRotation((float)(rotationAngle*Math.PI/180f));
                    rotationAngle += 0.2f;
                    rotationAngle = rotationAngle%360;
                });
		}

		[Action ("btnStartAppAction:")]
		void btnStartAppAction(NSObject sender)
		{
			UIApplication.SharedApplication.OpenUrl(NSUrl.FromString("http://www.studio.example"));
		}

		[Action ("btnClickLogoAction:")]
		void btnClickLogoAction(NSObject sender)
		{
			ToggleNotification(false);
		}

		[Action ("btnRecordAction:")]
		void btnRecordAction(NSObject sender)
		{
			NSError err;
			// Plays a bundled sound with a player local to this handler and disposes it once
			// playback ends.
			var audioPlayer = new AVAudioPlayer(NSUrl.FromFilename("startFly.mp3"), "mp3", out err);
			audioPlayer.PrepareToPlay();
			audioPlayer.FinishedPlaying += (object sender2, AVStatusEventArgs e) =>
			{
				audioPlayer.Dispose();
			};
			audioPlayer.Play();
		}

        /// <summary>
        /// Starts the four-slot upload cycle; the timer fires every 3 seconds, so slots 0 to 3 are
        /// handled over about 12 seconds.
        /// </summary>
        void StartRecord()
		{
            StartAnimation();

            StopAnimation();

            ShowNotificationIcon();

            uploadTimer1 = new System.Timers.Timer(3000);
            uploadTimer1.Elapsed += OnUploadTimerEvent;
            uploadTimer1.Enabled = true;
            uploadTimerCount = 0;
		}

        /// <summary>
        /// Handles one slot per tick, and slots with a zero count are skipped but still use up a
        /// tick. E.g. after slot 3 the index becomes 4, which is above 3, so the timer is turned
        /// off.
        /// </summary>
        public void OnUploadTimerEvent(Object sender, System.Timers.ElapsedEventArgs e)
        {

            if (recorderCounter[uploadTimerCount] > 0)
            {
                Upload(uploadTimerCount,false);
            }

            uploadTimerCount++;
            if (uploadTimerCount > 3) {
                uploadTimer1.Enabled = false;
            }
        }

        /// <summary>
        /// The counter is raised before the await, so uploads get 1, 2, 3 in the order they start,
        /// even if they finish out of order.
        /// </summary>
        async void Upload(int slot, bool final)
        {
            numberOfUploads++;
            await ResultService.Upload(recorder[slot].recordedFile, null, numberOfUploads, final);
        }

        /// <summary>
        /// Clears the per-slot counts and the upload numbering before a new recording.
        /// </summary>
        void ResetRecorderStuff() {

            recorderCounter = new int[] { 0, 0, 0, 0 };
            recording = false;
            
            numberOfUploads = 0;
        }

		void SetStartRecordingTimestamp() {
			// Local time in the current culture's default string format.
			recordingStartTime = DateTime.Now.ToString();
		}

		/// <summary>
		/// Creates a new repeating timer on each call; the interval of 10*60 ms turns the circle 1
		/// degree every 600 ms.
		/// </summary>
		void StartAnimation () {

			animationTimer = new System.Timers.Timer ();
			animationTimer.Interval = 10*60; 
			animationCounter = 0;

			animationTimer.Elapsed += OnAnimationTimerEvent;
			animationTimer.Enabled = true;
		}

		/// <summary>
		/// Runs on a thread-pool thread, so the angle, which the idle animation also turns, and the
		/// transform change on the main thread.
		/// </summary>
		public void OnAnimationTimerEvent(Object sender, System.Timers.ElapsedEventArgs e)
		{

			InvokeOnMainThread(delegate
			{
				// E.g. 359.5 plus 1 gives 360.5, which the modulo brings back to 0.5.
				rotationAngle += 1;
				rotationAngle = rotationAngle % 360;
				circleImage.Transform = CGAffineTransform.MakeRotation((float)(rotationAngle * Math.PI / 180f));
			});
		}

		[Action ("btnStartBirdSpottings:")]
		void btnStartBirdSpottings(NSObject sender)
		{
			var appViewController = this.Storyboard.InstantiateViewController("SelectScenarioViewController");
			this.PresentViewController(appViewController, true, null);
		}

		[Action ("btnStartBirdIndex:")]
		void btnStartBirdIndex(NSObject sender)
		{
			var appBirdController = this.Storyboard.InstantiateViewController("BirdsViewController") as BirdsViewController;
			this.PresentViewController(appBirdController, true, null);
		}

		/// <summary>
		/// Builds a player for each recorder that is not recording and disposes and clears it when
		/// playback ends. All but the last start at once, and the last starts after 5 seconds.
		/// </summary>
		public void PlayRecordedAudio ()
        {
            
            for (int i = 0; i < recorder.Length; i++)
            {
                var rec = recorder[i];
                if (rec.Recorder.Recording == false)
                {
                    rec.Player = AVAudioPlayer.FromUrl(rec.Recorder.Url);
                    rec.Player.FinishedPlaying += delegate {
                        rec.Player.Dispose();
                        rec.Player = null;
                    };
                    
                    if ( i < recorder.Length-1) {//all but the last play sound immediately                        
                        rec.Player.PrepareToPlay();
                        rec.Player.Play();
                    }

                }
            }

            //only the last play sound after 5s
            var timer = new System.Timers.Timer();

            // The timer repeats by default, so Stop after the first tick makes the last sound play
            // only once.
            timer.Elapsed += (sender,e) => {
                // The last recorder has no player when it was still recording in the loop above.
                recorder[recorder.Length - 1].Player?.PrepareToPlay();
                recorder[recorder.Length - 1].Player?.Play();
                timer.Stop();

            };

            timer.Interval = 5 * 1000;
            timer.Start();            
        }

		[Action ("btnWBplusAction:")]
		void btnWBplusAction(NSObject sender)
		{


			UIApplication.SharedApplication.OpenUrl(NSUrl.FromString("http://www.birdsong.example/plus/"));
		}

		/// <summary>
		/// Disposes each designer outlet and sets it to null, so the checks skip it on a later
		/// call.
		/// </summary>
		void ReleaseDesignerOutlets()
		{
			if (statusBackgroundImage != null) {
				statusBackgroundImage.Dispose();
				statusBackgroundImage = null;
			}

			if (statusInfoLabel != null) {
				statusInfoLabel.Dispose();
				statusInfoLabel = null;
			}

			if (btnNotification != null) {
				btnNotification.Dispose();
				btnNotification = null;
			}

			if (btnBirdIndexOutlet != null)
			{
				btnBirdIndexOutlet.Dispose();
				btnBirdIndexOutlet = null;
			}
            
			if (circleImage != null)
			{
				circleImage.Dispose();
				circleImage = null;
			}

			if (viewMenu != null) {
				viewMenu.Dispose();
				viewMenu = null;
			}

			if (btnValleRaLogoOutlet != null) {
				btnValleRaLogoOutlet.Dispose();
				btnValleRaLogoOutlet = null;
			}

			if (btnMySpottingsOutlet != null) {
				btnMySpottingsOutlet.Dispose();
				btnMySpottingsOutlet = null;
			}

			if (ViewNotificationOutlet != null) {
				ViewNotificationOutlet.Dispose();
				ViewNotificationOutlet = null;
			}

			if (NotificationLabelOutlet != null) {
				NotificationLabelOutlet.Dispose();
				NotificationLabelOutlet = null;
			}
            
			if (NotificationImageViewTypeOutlet != null) {
				NotificationImageViewTypeOutlet.Dispose();
				NotificationImageViewTypeOutlet = null;
			}
            
		}
	}
}
