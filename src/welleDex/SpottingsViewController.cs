/*
 * Spottings screen that shows the SpottingsHandler's stored spottings both in a table and as map
 * annotations, with the list and map buttons switching between the two. Each appearance rebuilds
 * the table source, the map delegate and all annotations from the current list. A player started
 * from a row's sound button is stopped when the screen disappears. The spotting set through
 * SetCurrentSelectedSpottingAndBird is what the preview page and the map segue receive.
 */
using System;
using System.Collections.Generic;
using Foundation;
using UIKit;
using AVFoundation;
using CoreLocation;
using MapKit;
using vallera;

namespace welleDex
{
	public partial class SpottingsViewController : UIViewController
	{

		public AVAudioPlayer player;
		public UIButton currentPlayingButton;
		public List<vallera.Spotting> items;
		private vallera.Spotting newSpotting;
		public vallera.Spotting selectedSpotting;
		private BirdMapDelegate mapDelegate;

		public SpottingsViewController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad ();
		}

		public override void ViewWillAppear(bool animated)
		{
			base.ViewWillAppear (animated);
			items = SpottingsHandler.Instance.spottings.items;
			// A new table source is created on each appearance, so rows reflect the list as it is
			// now.
			SpottingsTableView.Source = new SpottingTableViewSource (this, items);
			SpottingsTableView.ReloadData ();
			mapDelegate = new BirdMapDelegate (this);
			SpottingsMapView.Delegate = mapDelegate;
			AddMySpottingAnnotationsToMap ();
		}

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear (animated);
		}

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear (animated);
			if (player != null)
				player.Stop ();
		}

		/// <summary>
		/// Opens selectedSpotting on its own page.
		/// </summary>
		public void ShowSpottingPreviewViewController()
		{
			// Instantiated from the storyboard and presented modally; the as cast gives null if
			// the identifier names a controller of another type.
			var vc = Storyboard.InstantiateViewController ("MySpottingViewController") as MySpottingViewController;
			vc.SetItem (selectedSpotting);
			PresentViewController (vc, true, null);
		}

		public void SetCurrentSelectedSpottingAndBird(vallera.Spotting spotting, vallera.Bird bird)
		{
			selectedSpotting = spotting;
		}

		#region Action Methods

		public override void PrepareForSegue(UIStoryboardSegue segue, NSObject sender)
		{
			// Get references to the segue and its destination view controller
			switch (segue.Identifier) {
			// Only the map segue receives data: the current list and the selected spotting.
			case "MapSpottingSegue":
				((SpottingsMapViewController)segue.DestinationViewController).spottings=items;
				((SpottingsMapViewController)segue.DestinationViewController).spottingSelected=selectedSpotting;
				break;
			}
		}

		[Action("btnBackAction:")]
		partial void btnBackAction(NSObject sender)
		{
			this.ReturnToStart ();
		}

		[Action("btnPlayBirdSound:")]
		partial void btnPlayBirdSound(NSObject sender)
		{
			// The sound button carries the bird name as its Disabled-state title, so the name need
			// not be visible; a null title plays nothing.
			string name = (sender as UIButton).Title(UIControlState.Disabled);
			if (name != null)
			{
				byte[] snd = Services.getCastedBirdSound(name);
				// The cached bytes go through decodeSoundBytes before AVAudioPlayer reads them,
				// and each tap replaces the player.
				snd = Services.decodeSoundBytes(snd);
				player = AVAudioPlayer.FromData(NSData.FromArray(snd));
				player.Play();
			}
		}

		[Action("btnAddSpottingAction:")]
		partial void btnAddSpottingAction(NSObject sender)
		{
			List<vallera.Spotting> spottings = vallera.Services.SpottingsFromFile ();

			// newSpotting takes the last entry read from the file; an empty file shows the
			// NoSpottings alert instead.
			if (spottings.Count > 0)
			{
				newSpotting = spottings[spottings.Count - 1];
			}
			else
			{
				AlertFactory alert = new AlertFactory ();
				alert.Path = AppConstants.CLASS_SPOTTINGS_VIEW_CONTROLLER;
				alert.ChooseAlert ((byte)AppConstants.SpottingStates.NoSpottings);
			}
		}

		[Action("btnListeViewAction:")]
		partial void btnListeViewAction(NSObject sender)
		{
			// The list and map buttons are mutually exclusive: one is highlighted and its view
			// shown, while the other is unhighlighted and hidden.
			ButtonList.Highlighted = true;
			ButtonMap.Highlighted = false;
			SpottingsTableView.Hidden = false;
			SpottingsMapView.Hidden = true;
		}

		[Action("btnMapViewAction:")]
		partial void btnMapViewAction(NSObject sender)
		{
			ButtonList.Highlighted = false;
			ButtonMap.Highlighted = true;
			SpottingsTableView.Hidden = true;
			SpottingsMapView.Hidden = false;
		}

		#endregion

		public void UpdateSpottingAnnotationsMap()
		{
			AddMySpottingAnnotationsToMap ();
		}

		private void AddMySpottingAnnotationsToMap()
		{
			// All annotations, including the own-position pin, are removed first, so repeated
			// calls do not stack duplicates.
			SpottingsMapView.RemoveAnnotations (SpottingsMapView.Annotations);
			foreach (BirdSpottingAnnotation annotation in SpottingsMapView.Annotations) {
				Console.WriteLine (annotation.Title);
			}

			foreach (Spotting spottingItem in items)
			{
				SpottingsMapView.AddAnnotation (new BirdSpottingAnnotation(spottingItem.Coordinate, spottingItem.Title, spottingItem));
				Console.WriteLine ("added annotation Title: " + spottingItem.Title);
			}
			// The own-position pin carries a null spotting, so map code receiving it gets no
			// spotting to show.
			SpottingsMapView.AddAnnotation(new BirdSpottingAnnotation(LocationManager.Instance.CurrentLocation.Coordinate, "Deine Position", null));
		}


	}
}
