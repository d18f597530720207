/*
 * Records a short sound clip for the stored bird and, for ValleRa+ buyers, fetches the spotting
 * list near the current location and compares its last species with the stored bird, opening the
 * result screen on a match. The record button clears stored bird sound files and starts a new mono
 * linear-PCM recording whose path becomes MyBird.sound, and an async loop stops it after about 3.4
 * seconds. The counter default counts failed checks, so repeated failures end in the result
 * screen. Without ValleRa+ the screen pops back once the recording stops.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Foundation;
using AVFoundation;
using AudioToolbox;
using UIKit;
using System.Diagnostics;
using System.Threading;
using System.IO;
using CoreLocation;
using System.Threading.Tasks;
using Xamarin.InAppPurchase;
using System.Net.Http;
using System.Net.Http.Headers;
using MediaPlayer;
using vallera;

namespace welleDex
{
	public partial class SoundRecordViewController : UIViewController
	{
		private AVAudioPlayer player { get; set; }
		private AVAudioRecorder recorder;
		private NSError error;
		private NSUrl url;
		private AudioSettings settings;
		private static UITextView txtView { get; set; }
		private string fileName;

		private int counter { get; set; }

		private bool doRecord { get; set; }

		public static LocationManager locManager { get; set; }

		private double latDeg { get; set; }
		private double lonDeg { get; set; }

		public SoundRecordViewController (IntPtr handle) : base (handle)
		{
		}

		public static bool UserInterfaceIdiomIsPhone {
			get {
				return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone;
			}
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad ();
			// Kept in a static property so CheckWithServer can read the current location from its
			// pool thread.
			locManager = LocationManager.Instance;

		}

		[Action("btnRAction:")]
		partial void btnRAction(NSObject sender)
		{
			if (player != null) 
			{
				// Stops any earlier playback before a new recording starts.
				player.Stop ();
			}
			MPNowPlayingInfoCenter.DefaultCenter.NowPlaying = new MPNowPlayingInfo{
				Title = ValleRaAppSettings.Instance.MyBird.species
			};
			MPRemoteCommandCenter.Shared.TogglePlayPauseCommand.Enabled = false;
			// Resetting counter gives each press of the record button a fresh set of retries.
			DEFAULTS.SetInt(0, "counter");
			if(ValleRaPlusManager.Instance.Initialized == true)
			{
				if (ValleRaPlusManager.Instance.IsPurchased == true)
				{
					// With ValleRa+, the bird's sound plays while the recording starts.
					doRecord = true;
					var snd = Services.getBirdSound(ValleRaAppSettings.Instance.MyBird.species);
					player = AVAudioPlayer.FromData (NSData.FromArray (snd));
					player.Play ();
					PrepareForRecording ();


				} else {
					// Without ValleRa+, the sound is only loaded so the listen button can play it.
					// When the manager is not initialized, the player keeps whatever it held
					// before.
					doRecord = true;
					var snd = Services.getBirdSound(ValleRaAppSettings.Instance.MyBird.species);
					player = AVAudioPlayer.FromData (NSData.FromArray (snd));
					PrepareForRecording ();
				}
			} else
			{
				PrepareForRecording ();
			}


		}

		/// <summary>
		/// Collects the file paths of the image, app and documents directories into a local list
		/// and writes each path to the log.
		/// </summary>
		private void ListAllFiles()
		{
			var directory = Services.ImagePath + "/";
			var directoryContent = Directory.GetFiles(directory);

			List<string> resultList = new List<string> ();
			foreach (string s in directoryContent)
			{
				try {
					resultList.Add (s);
					LogHandlerIOS.Info (s + " deleted");
				}
				catch (Exception exception) {
					LogHandlerIOS.Error("exception "+exception);
				}
			}

			directory = Services.AppPath + "/";

			directoryContent = Directory.GetFiles(directory);

			foreach (string s in directoryContent)
			{
				try {
					resultList.Add (s);
					LogHandlerIOS.Info (s + " deleted");
				}
				catch (Exception exception)
				{
					LogHandlerIOS.Error("exception "+exception);
				}
			}
			directory = Services._AppDocumentsDir + "/";

			directoryContent = Directory.GetFiles(directory);
		
			foreach (string s in directoryContent)
			{
				try {
					resultList.Add (s);
					LogHandlerIOS.Info (s + " deleted");
				}
				catch (Exception exception) {
					LogHandlerIOS.Error("exception "+exception);
				}

			}

		}
		
		/// <summary>
		/// Green while stopped and red while playing; with no player the color stays unchanged.
		/// </summary>
		private void SetUpListenButton()
		{
			if (player != null)
			{
				switch (player.Playing)
				{
				case false:
					btnPlayRecording.BackgroundColor = UIColor.Green;
					break;
				case true:
					btnPlayRecording.BackgroundColor = UIColor.Red;
					break;
				}
			}
		}
		
		
		[Action("btnPlayRecordingAction:")]
		partial void btnPlayRecordingAction(NSObject sender)
		{
			// The record button's alpha reflects the state before the toggle below, so starting
			// playback dims it and stopping playback restores it.
			if (player == null || player.Playing == false) {
				btnR.Alpha = 0.5f;
			} else {
				btnR.Alpha = 1.0f;
			}
			SetUpListenButton ();
			if (player != null) 
			{
				if (player.Playing)
				{
					player.Stop();
					SetUpListenButton ();
					return;
				} else
				{
					player.Play ();
					SetUpListenButton ();
					return;
				}
			}

		}
		
		private void PrepareForRecording()
		{
			ListAllFiles ();

			// Removes the previous recording and, when a species is stored, the file named after
			// that species plus the image extension.
			if (File.Exists (ValleRaAppSettings.Instance.MyBird.sound))
			{
				File.Delete(ValleRaAppSettings.Instance.MyBird.sound); 
				if(ValleRaAppSettings.Instance.MyBird.species != null)
					if (ValleRaAppSettings.Instance.MyBird.species.Length > 0)
						File.Delete(ValleRaAppSettings.Instance.MyBird.species+ AppConstants.IMAGE_EXTENSION);
			}

			// Deletes the plain and cast sound files of every bird in the web layer's list.
			DeleteAllFiles ();

			// Milliseconds since the Unix epoch give each recording a distinct name; for example,
			// 1234 gives rec1234.caf.
			long timestamp = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalMilliseconds;




			fileName = "rec" + timestamp + ".caf";

			url = NSUrl.FromFilename(Path.Combine(Services.AppPath, fileName));

			ValleRaAppSettings.Instance.MyBird.sound = url.RelativePath;


			// 44.1 kHz, mono, linear PCM, matching the .caf container named above.
			settings = new AudioSettings (new NSDictionary ());

			settings.SampleRate = 44100.0f;
			settings.Format = AudioFormatType.LinearPCM;
			settings.NumberChannels = 1;

			recorder = AVAudioRecorder.Create (url, settings, out error);
			recorder.PrepareToRecord ();
			ValleRaAppSettings.Instance.MyBird.sound = url.RelativePath;
			recorder.Record ();

			// StartTimer is not awaited, so this method returns while the recording runs.
			StartTimer ();

		}

		private void DeleteAllFiles()
		{
			foreach (string species in vallera.Web.GetBirdItemsList ())
			{
				bool success = Services.deleteBird(species);
				bool successCasted = Services.deleteCastedBird(species);
				Thread.Sleep (10);
				Console.WriteLine ("deleted sound of "+species+" success: " + success+ " castedsuccess "+successCasted);
			}

		}

		/// <summary>
		/// Each pass increments counter and waits 100 ms until counter reaches 35. Tracing it gives
		/// 34 delays before the stop, about 3.4 seconds plus processing time. The method then
		/// returns, so the loop's limit of 60 is never what ends it.
		/// </summary>
		async private void StartTimer()
		{
			counter = 0;
			while(counter <= 60)
			{
				System.Diagnostics.Debug.Print(String.Format("Sound Record reached 3.5 s", counter));
				counter++;
				if(counter  == 35){
					System.Diagnostics.Debug.Print(String.Format("print in run scheule counter: {0}", counter));

					recorder.Stop();

					if (ValleRaPlusManager.Instance.IsPurchased)
					{
						LogHandlerIOS.Info ("ToCheckWithServer");
						CheckWithServer (ValleRaAppSettings.Instance.MyBird.sound);
					} else 
					{
						// Without ValleRa+ there is no server check; the screen pops back as soon
						// as a sound path exists.
						if (ValleRaAppSettings.Instance.MyBird.sound != null)
						{
							Console.WriteLine("sound file for bird "+ValleRaAppSettings.Instance.MyBird.species+" " +ValleRaAppSettings.Instance.MyBird.sound );
							NavigationController.PopViewController (true);
						}

					}

					return ;
				} else
				{
					await Task.Delay(100);

				}
			}

			LogHandlerIOS.Info ("Timer end");

		}

		/// <summary>
		/// Runs on a pool thread. A failed AllowSpotting answer, a failed group answer or any
		/// exception sets counter2 to 1. A successful group answer sets it to 0 and passes the body
		/// to SetResult on the main thread.
		/// </summary>
		private void CheckWithServer(string soundfile)
		{

			LogHandlerIOS.Info ("soundfile: " + soundfile);
	
			System.Threading.Tasks.Task.Run(async () => {
				HttpResponseMessage message = await Web.AllowSpotting(locManager.CurrentLocation.Coordinate.Latitude,
					locManager.CurrentLocation.Coordinate.Longitude,
					70);

				if (message.IsSuccessStatusCode == true) 
				{
					// gets spotting from coordinates (lat, long), every spots 70m radius, off the main thread

					HttpResponseMessage msg = Web.GetSpottingGroup(locManager.CurrentLocation.Coordinate.Latitude,
						locManager.CurrentLocation.Coordinate.Longitude, 70);
					BeginInvokeOnMainThread (delegate() {
						if (msg.IsSuccessStatusCode)
						{
							DEFAULTS.SetInt(0, "counter2");
							// The body was read with the answer, so this does not block.
							var readBody = msg.Content.ReadAsStringAsync ();
							if (!readBody.IsCompleted) {
								readBody.Wait ();
							}
							SetResult (readBody.Result);
						}
						else
						{
							DEFAULTS.SetInt(1, "counter2");
						}
					});
				} else
				{
					DEFAULTS.SetInt(1, "counter2");
				}
			}).ContinueWith(task => DEFAULTS.SetInt(1, "counter2"), TaskContinuationOptions.OnlyOnFaulted);
		}
		
		/// <summary>
		/// Accepts a body only if it is longer than three characters and starts with OK!, and
		/// parses the rest as a JSON list; for example, OK!followed by a list parses that list,
		/// while OK! alone yields an empty one. A match needs the last entry's species to equal the
		/// stored species, and everything else goes to the retry path.
		/// </summary>
		private void SetResult(string json)
		{
			List<BirdItemModel> listOfBirdModels = new List<BirdItemModel> ();
			if(json.Length > 3)
			{
				if(json.Substring(0, 3) == "OK!")
				{
					listOfBirdModels = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BirdItemModel>>(json.Substring (3));
				}
			}
			if (listOfBirdModels != null && listOfBirdModels.Count > 0 && listOfBirdModels.Last<BirdItemModel> ().species == ValleRaAppSettings.Instance.MyBird.species)
			{
				BeginInvokeOnMainThread (delegate() {
					PerformSegue ("SoundToResultSegue", new NSString (""));
				});
			}
			else
			{
				SetUpResult ();	
			}
		}
		
		private void SetUpResult()
		{
			// Hops to a pool thread and straight back to the main thread, so the alert and the
			// retry run after the current main-thread work.
			Task.Run (delegate() {
				InvokeOnMainThread (() => {
					new AlertSubmit().ShowAlert(GlobalResources.Instance.DialogResultTryAgain);

					DEFAULTS.SetInt(DEFAULTS.GetInt("counter") + 1, "counter");
					LogHandlerIOS.Info(DEFAULTS.GetInt("counter"));
					// Recording is retried while "counter" (failed checks since the record button)
					// is at most 2; beyond that the result screen opens.
					if(DEFAULTS.GetInt("counter") <= 2)
					{
						PrepareForRecording();
					}
					else
					{
						
						// Queued behind the current main-thread block, so the segue starts after
						// the alert has been requested.
						BeginInvokeOnMainThread (delegate() {
							PerformSegue ("SoundToResultSegue", new NSString (""));
						});
						
					}
				});
			});
		}

		/// <summary>
		/// Keeps the latest location fix in latDeg and lonDeg.
		/// </summary>
		public void HandleLocationChanged(object sender, CLLocationUpdatedEventArgs e)
		{
			latDeg = e.NewLocation.Coordinate.Latitude;
			lonDeg = e.NewLocation.Coordinate.Longitude;
		}

		[Action("backButtonAction:")]
		partial void backButtonAction(NSObject sender)
		{
			this.ReturnToStart ();
		}

	}
}
