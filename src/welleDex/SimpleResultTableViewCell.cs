/*
 * Lists recognition results on MySpottingViewController. The source makes one cell per ResultItem
 * and looks each bird up by name from the item's birdId; a row tap opens that bird on
 * ArchiveSingleBirdViewController. Each cell plays its bird's bundled sound through the
 * controller's shared player and swaps its button between play and stop icons.
 */
using System;
using Foundation;
using UIKit;
using vallera;
using System.Collections.Generic;
using AudioToolbox;
using AVFoundation;

namespace welleDex
{
	[Register ("SimpleResultTableViewCell")]
	public partial class SimpleResultTableViewCell : UITableViewCell
	{
		/// <summary>
		/// The zero-based row of this cell, sent as the analytics value when its sound plays.
		/// </summary>
		int resultNumber;
		Bird theBird;
		MySpottingViewController mySpottingViewController;

		public SimpleResultTableViewCell () : base ()
		{
		}

		public SimpleResultTableViewCell(IntPtr handle) : base (handle)
		{
		}

		public void UpdateCell(Bird bird, MySpottingViewController viewController, int cellNumber)
		{
			theBird = bird;
			mySpottingViewController = viewController;
			resultNumber = cellNumber;
			labelTitle.Text = bird.Name;
			btnPlaySound.SetBackgroundImage (UIImage.FromBundle (Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
		}

		//Plays the bird's sound through the screen's player, a second tap stops it
		partial void btnPlaySoundAction (NSObject sender)
		{
			// If anything plays on the shared player, this tap only stops it and resets this
			// button's icon, without starting this bird's sound.
			if (mySpottingViewController.player != null && mySpottingViewController.player.Playing) {
				mySpottingViewController.player.Stop ();
				btnPlaySound.SetBackgroundImage (UIImage.FromBundle (Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
				return;
			}
			// The sound file is found under the app bundle's path plus AUDIO_PATH and the bird's
			// audio file name.
			mySpottingViewController.player = AVAudioPlayer.FromUrl (NSUrl.FromFilename (System.IO.Path.Combine (NSBundle.MainBundle.BundlePath, Settings.AUDIO_PATH + theBird.AudioFilename)));
			// The finish handler is attached to this new player, so only this cell's icon returns
			// to play when it ends.
			mySpottingViewController.player.FinishedPlaying += PlayerFinishedPlaying;
			btnPlaySound.SetBackgroundImage (UIImage.FromBundle (Settings.IMAGE_PATH + "ico-stop"), UIControlState.Normal);
			Analytics.PlaySoundResult (theBird.Name, resultNumber);
			mySpottingViewController.player.Play ();
		}

		void PlayerFinishedPlaying (object s, AVStatusEventArgs e)
		{
			btnPlaySound.SetBackgroundImage (UIImage.FromBundle (Settings.IMAGE_PATH + "ico-play"), UIControlState.Normal);
		}
	}

	public class SimpleResultTableViewSource : UITableViewSource
	{
		List<ResultItem> resultItems;
		MySpottingViewController mySpottingViewController;

		public SimpleResultTableViewSource()
		{
		}

		public SimpleResultTableViewSource(List<ResultItem> items, MySpottingViewController viewController)
		{
			resultItems = items;
			mySpottingViewController = viewController;
		}

		public override nint RowsInSection(UITableView tableview, nint section)
		{
			return resultItems.Count;
		}

		public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
		{
			SimpleResultTableViewCell cell = tableView.DequeueReusableCell("SimpleResultTableViewCell") as SimpleResultTableViewCell;
			// birdId is passed to GetByName, so result items must hold bird names there; the row
			// index becomes the cell number.
			cell.UpdateCell(Bird.GetByName(resultItems[indexPath.Row].birdId), mySpottingViewController, indexPath.Row);
			return cell;
		}

		//Shows the bird of the tapped row on the single bird page
		public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
			ArchiveSingleBirdViewController vc = mySpottingViewController.Storyboard.InstantiateViewController("ArchiveSingleBirdViewController") as ArchiveSingleBirdViewController;
			vc.SetBird(Bird.GetByName(resultItems[indexPath.Row].birdId));
			mySpottingViewController.PresentViewController(vc, true, null);
		}
	}
}
