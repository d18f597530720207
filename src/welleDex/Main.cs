using UIKit;
using Foundation;
using GoogleAnalytics.iOS;
using vallera;
using Newtonsoft.Json;
using System.Timers;
using AudioToolbox;
using CoreFoundation;
using CoreGraphics;
using Xamarin.InAppPurchase;
using SQLite;
using AVFoundation;
using CoreLocation;
using StoreKit;

namespace welleDex
{
    public class Application
    {
        static void Main (string[] args)
        {
            // Hands control to UIKit, which builds the app delegate registered as "AppDelegate"
            // and runs the main loop; this call does not return while the app is running.
            UIApplication.Main (args);
        }
    }


	/// <summary>
	/// The registered name must match the delegate class name the app is started with, or UIKit
	/// cannot create this delegate.
	/// </summary>
	[Register ("AppDelegate")]
	public class AppDelegate : UIApplicationDelegate
	{
        /// <summary>
        /// These statics are shared by every screen for the life of the process; nothing here sets
        /// or clears them, so readers must allow for null or default values.
        /// </summary>
        public static LocationManager locMan = null;

        public static double latitude { set; get; }
        public static double longitude { set; get; }

        public InAppPurchaseManager PurchaseManager;

        public static AVAudioPlayer player;
        public static Birds birds { set; get; }
        public static BirdImages birdImages { set; get; }
        public static Recorder[] recorder { set; get; }
        public static readonly string TrackingId;

        public IGAITracker Tracker;

		public override UIWindow Window { get; set; }

		public override bool FinishedLaunching (UIApplication application, NSDictionary launchOptions)
		{
			Globals.Instance._handler.CreateSpottingDB ();
			BirdHandler.Instance.LoadTable ();
			AppIdHandler.Instance.deviceAppId = new AppIdGeneratorIOS ().GenerateAppId ();
			LocationManager.Instance.StartLocationUpdate ();
			SpottingsHandler.Instance.ReloadSpottings ();

			SKPaymentQueue.DefaultQueue.AddTransactionObserver (new CustomPaymentObserver (new MyInAppPurchaseManager ()));
			ValleRaPlusManager.Instance.Initialized = true;

			Window = new UIWindow (UIScreen.MainScreen.Bounds);
			var storyboard = UIStoryboard.FromName ("Main", null);
			var intro = (IntroSceneViewController)storyboard.InstantiateViewController ("IntroSceneViewController");
			Window.RootViewController = new UINavigationController (intro);
			Window.MakeKeyAndVisible ();
			return true;
		}

		/// <summary>
		/// The lifecycle overrides are empty, so no state is saved or timers paused on interruption
		/// or backgrounding.
		/// </summary>
		public override void OnResignActivation (UIApplication application)
		{
			// Invoked when the application is about to move from active to inactive state.
			// This can occur for certain types of temporary interruptions (such as an incoming phone call or SMS message) 
			// or when the user quits the application and it begins the transition to the background state.
			// Games should use this method to pause the game.
		}

        public override void DidEnterBackground (UIApplication application)
		{
			// Use this method to release shared resources, save user data, invalidate timers and store the application state.
			// If your application supports background exection this method is called instead of WillTerminate when the user quits.
		}

		public override void WillEnterForeground (UIApplication application)
		{
			// Called as part of the transiton from background to active state.
			// Here you can undo many of the changes made on entering the background.
		}

		public override void WillTerminate (UIApplication application)
		{
			// Called when the application is about to terminate. Save data, if needed. See also DidEnterBackground.
		}
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
