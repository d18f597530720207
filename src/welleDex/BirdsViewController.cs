/*
 * Shows the bird index as a table, lets the user narrow it by colour and plays each bird's sound.
 * ViewDidLoad loads the birds through BirdHandler, resets the filter and binds the table to the
 * full list. Each colour button then toggles its colour in filterColors, and FilterUpdateElements
 * rebuilds filteredBirds and a new table source from it. Rows open one at a time through
 * OpenRowItem, which indexes filteredBirds, so that list must match the rows the current source
 * shows. One AVAudioPlayer and the button it belongs to are shared by all cells, so only one sound
 * plays at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UIKit;
using Foundation;
using AVFoundation;
using AudioToolbox;
using GoogleAnalytics.iOS;
using Newtonsoft.Json;
using SQLite;
using vallera;
using Xamarin.InAppPurchase;
using Xamarin.InAppPurchase.Validation;
using System.Timers;
using AudioUnit;
using CoreGraphics;

namespace welleDex
{
	[Register ("BirdsViewController")]
    public class BirdsViewController : UIViewController
    {
        private BirdHandler birdHandler;
        Birds birds;
		/// <summary>
		/// Shared by all cells; it is replaced on every new play and stopped when the view is about
		/// to disappear.
		/// </summary>
		public AVAudioPlayer player;
		/// <summary>
		/// Button of the row whose sound was last started; its icon is put back to play when
		/// playback stops.
		/// </summary>
		public UIButton currentPlayingButton;

        /// <summary>
        /// True while the colour filter panel above the list is scrolled out of view.
        /// </summary>
        bool filterMenuHidden = true;
        /// <summary>
        /// Selected colours in the order they were tapped; an empty list means no filter.
        /// </summary>
        List<string> filterColors = new List<string>();
        List<string> filterSizes = new List<string>();
        /// <summary>
        /// Rows currently shown; it holds the same Bird objects as birds.AllBirds, so flags set
        /// through it are seen in both lists.
        /// </summary>
        List<Bird> filteredBirds;

		[Outlet]
		UITableView AllBirdsTableView { get; set; }

		[Outlet]
		UIButton backButton { get; set; }

		[Outlet]
		UIButton buttonColor1Outlet { get; set; }

		[Outlet]
		UIButton buttonColor2Outlet { get; set; }

		[Outlet]
		UIButton buttonColor3Outlet { get; set; }

		[Outlet]
		UIButton buttonColor4Outlet { get; set; }

		[Outlet]
		UIButton buttonColor5Outlet { get; set; }

		[Outlet]
		UIButton buttonColor6Outlet { get; set; }

		[Outlet]
		UITableView TableViewBirdList { get; set; }

		[Outlet]
		UIView ViewFilter { get; set; }

		public BirdsViewController (IntPtr handle) : base (handle)
        {
			
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            birdHandler = BirdHandler.Instance;
            birds = birdHandler.LoadTable();
    
            // ClearFilter needs birds loaded first, because it copies birds.AllBirds into filteredBirds.
            ClearFilter();
			AllBirdsTableView.AccessibilityLabel = "AllBirdsList";
            AllBirdsTableView.AccessibilityHint = "submit your bird";
            // Built from AllBirds directly; ClearFilter has just made filteredBirds a copy in the
            // same order, so row indices agree.
            AllBirdsTableView.Source = new BirdsTableViewSource(birds.AllBirds, this);
        }

        public override void ViewDidAppear(bool animated) {}
        public override void ViewWillDisappear(bool animated)
        {
            // Stops the shared sound so it does not keep playing after leaving the screen, and
            // puts that row's icon back to play.
            if (player != null) {
				player.Stop();
				if (currentPlayingButton != null)
					currentPlayingButton.SetImage(UIImage.FromBundle("btn_play.png"), UIControlState.Normal);
            }
        }

		/// <summary>
		/// Plays the cell's bird in the shared player; a tap on the playing row stops it.
		/// </summary>
		public void birdClicked(BirdsTableViewCell cell)
		{
			UIButton button = cell.playBirdSoundButton;
			// Anything playing is stopped first. A tap on the same row's button ends here, so that
			// button acts as stop, while a tap on another row goes on to start its sound.
			if (player != null && player.Playing) {
				player.Stop();
				currentPlayingButton.SetImage(UIImage.FromBundle("btn_play.png"), UIControlState.Normal);
				if (currentPlayingButton == button)
					return;
			}
			player = AVAudioPlayer.FromUrl(NSUrl.FromFilename(Settings.AUDIO_PATH + cell.pathToAudio));
			// A null player means the file could not be opened; playback is skipped and
			// currentPlayingButton keeps its old value.
			if (player == null)
				return;
			currentPlayingButton = button;
			// Resets the icon of the button captured here, not currentPlayingButton, so a finished
			// sound never changes another row.
			player.FinishedPlaying += (object s, AVStatusEventArgs e) => {
				button.SetImage(UIImage.FromBundle("btn_play.png"), UIControlState.Normal);
			};
			button.SetImage(UIImage.FromBundle("btn_stop.png"), UIControlState.Normal);
			player.Play();
		}

		public void OpenRowItem(NSIndexPath indexPath) {
		
			// Opening a row also scrolls the filter panel away if it is shown.
			if (!filterMenuHidden) {
				filterMenuHidden = true;
				TableViewBirdList.SetContentOffset (new CGPoint (0, 0.0), true);
			}//if

			// Read before the reset below, so a tap on the open row closes it and a tap on any
			// other row opens only that one; e.g. with row 2 open, tapping row 2 leaves no row
			// open and tapping row 5 leaves only row 5 open.
			bool wasOpen = filteredBirds[indexPath.Row].IsOpen;

			// Resets the flags on birds.AllBirds, which works because filteredBirds holds the same
			// Bird objects, not copies.
			foreach (Bird bird in birds.AllBirds) {
				bird.IsOpen = false;
			}//foreach

            filteredBirds[indexPath.Row].IsOpen = !wasOpen;
            
            // The cast assumes the visible cell is a BirdsTableViewCell; CellAt returns null for an
            // off-screen row.
            var birdRowCell = (BirdsTableViewCell)AllBirdsTableView.CellAt(indexPath);
            
            // The cell updates itself first, then the whole table reloads inside a 0.4 second
            // animation and the row is scrolled into view.
            birdRowCell.ChangeOpen();
            UITableView.Animate(0.4, AllBirdsTableView.ReloadData);
            AllBirdsTableView.ScrollToRow(indexPath, UITableViewScrollPosition.Auto, true);
        }

        /// <summary>
        /// Returns the screen to its unfiltered state: filter panel hidden, each colour button
        /// showing its unselected image, and filteredBirds a fresh copy of all birds, so later
        /// changes to the list do not touch AllBirds.
        /// </summary>
        void ClearFilter() {
            
			ViewFilter.Hidden = true;
            filteredBirds = new List<Bird>(birds.AllBirds);
            
            filterColors.Clear();
			buttonColor1Outlet.SetImage (UIImage.FromBundle ("btn_f_brown.png"), UIControlState.Normal);
			buttonColor2Outlet.SetImage (UIImage.FromBundle ("btn_f_grey.png"), UIControlState.Normal);
			buttonColor3Outlet.SetImage (UIImage.FromBundle ("btn_f_yellow.png"), UIControlState.Normal);
			buttonColor4Outlet.SetImage (UIImage.FromBundle ("btn_f_white.png"), UIControlState.Normal);
			buttonColor5Outlet.SetImage (UIImage.FromBundle ("btn_f_red.png"), UIControlState.Normal);
			buttonColor6Outlet.SetImage (UIImage.FromBundle ("btn_f_beige.png"), UIControlState.Normal);

			filterSizes.Clear();
        }

		[Action ("ButtonViewFilterAction:")]
        void ButtonViewFilterAction(NSObject sender)
		{

            // A content offset of -220 points reveals the panel placed above the list, and zero
            // hides it again.
            if (filterMenuHidden) {
                filterMenuHidden = false;
                TableViewBirdList.SetContentOffset (new CGPoint (0, -220), true);
            } else {
                filterMenuHidden = true;
                TableViewBirdList.SetContentOffset (new CGPoint (0, 0.0), true);
            }

		}

		[Action ("backButtonAction:")]
		void backButtonAction(NSObject sender)
		{
			this.DismissViewController (true, null);
		}

		/// <summary>
		/// Each colour button passes its own outlet and a lowercase colour key; the key is used
		/// both for matching and to build the image name.
		/// </summary>
		[Action ("ButtonColor1Action:")]
        void ButtonColor1Action(NSObject sender)
        {
            FilterUpdateElements(this.buttonColor1Outlet,"brown");
        }

		[Action ("ButtonColor2Action:")]
        void ButtonColor2Action(NSObject sender)
        {
            FilterUpdateElements(this.buttonColor2Outlet, "grey");
        }

		[Action ("ButtonColor3Action:")]
        void ButtonColor3Action(NSObject sender)
        {
            FilterUpdateElements(this.buttonColor3Outlet, "yellow");
        }

		[Action ("ButtonColor4Action:")]
        void ButtonColor4Action(NSObject sender)
        {
            FilterUpdateElements(this.buttonColor4Outlet, "white");
        }

		[Action ("ButtonColor5Action:")]
        void ButtonColor5Action(NSObject sender)
        {
            FilterUpdateElements(this.buttonColor5Outlet, "red");
        }

		[Action ("ButtonColor6Action:")]
        void ButtonColor6Action(NSObject sender)
        {
            FilterUpdateElements(this.buttonColor6Outlet, "beige");
        }

 
        /// <summary>
        /// Toggles one colour, swaps its button image between the btn_f_ and btn_f_select_ forms,
        /// then rebuilds filteredBirds. Matching is a case-insensitive substring test on
        /// bird.Color, with colours joined by OR. For example, with brown and red selected, a bird
        /// whose Color reads Brown-Red appears once among the brown matches, because colours are
        /// scanned in tap order and later duplicates are dropped by Name.
        /// </summary>
        void FilterUpdateElements(UIButton button, string color)
        {

            if (filterColors.Contains(color))
            {
                filterColors.Remove(color);
                button.SetImage(UIImage.FromBundle("btn_f_" + color + ".png"), UIControlState.Normal);
            }
            else
            {
                filterColors.Add(color);
                button.SetImage(UIImage.FromBundle("btn_f_select_" + color + ".png"), UIControlState.Normal);
            }

            // Deselecting the last colour falls back to ClearFilter, which also hides the filter
            // panel.
            if (filterColors.Count == 0) {
                ClearFilter();
            } else {
                filteredBirds = new List<Bird>(birds.AllBirds);

                List<Bird> listColor = new List<Bird>();
				for (int i = 0; i < filterColors.Count; i++) {
                    foreach(Bird bird in birds.AllBirds)
                    {
						if (bird.Color.ToLower().Contains(filterColors [i].ToLower())) {
							// This prevents duplicates when a bird matches more than one colour.
							if (!listColor.Any (y => y.Name.Equals (bird.Name)))
								listColor.Add (bird);
                        }
                    }
                }
                filteredBirds = listColor;
            }

            // A new source is made on each change so its row lookups use the filtered list.
            AllBirdsTableView.Source = new BirdsTableViewSource(filteredBirds, this);
            AllBirdsTableView.ReloadData();
		}

		/// <summary>
		/// Disposes each designer outlet and sets it to null; the null checks let it run again
		/// without disposing anything twice.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (AllBirdsTableView != null) {
				AllBirdsTableView.Dispose ();
				AllBirdsTableView = null;
			}
			if (backButton != null) {
				backButton.Dispose ();
				backButton = null;
			}
			if (buttonColor1Outlet != null) {
				buttonColor1Outlet.Dispose ();
				buttonColor1Outlet = null;
			}
			if (buttonColor2Outlet != null) {
				buttonColor2Outlet.Dispose ();
				buttonColor2Outlet = null;
			}
			if (buttonColor3Outlet != null) {
				buttonColor3Outlet.Dispose ();
				buttonColor3Outlet = null;
			}
			if (buttonColor4Outlet != null) {
				buttonColor4Outlet.Dispose ();
				buttonColor4Outlet = null;
			}
			if (buttonColor5Outlet != null) {
				buttonColor5Outlet.Dispose ();
				buttonColor5Outlet = null;
			}
			if (buttonColor6Outlet != null) {
				buttonColor6Outlet.Dispose ();
				buttonColor6Outlet = null;
			}
			if (TableViewBirdList != null) {
				TableViewBirdList.Dispose ();
				TableViewBirdList = null;
			}

			if (ViewFilter != null) {
				ViewFilter.Dispose ();
				ViewFilter = null;
			}
		}
	}
}
