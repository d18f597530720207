/*
 * Lists saved spottings on SpottingsViewController. The source fills each cell with the bird
 * image, title, description and the bird's audio path, and opens the preview on a row tap. On
 * swipe-delete it removes the spotting and its row, then updates the map annotations. Cells share
 * the controller's player and currentPlayingButton, so one row plays at a time and tapping the
 * playing row stops it.
 */
using System;
using Foundation;
using UIKit;
using System.Collections.Generic;
using vallera;
using AudioToolbox;
using AVFoundation;

namespace welleDex
{
	[Register ("SpottingTableViewCell")]
	public partial class SpottingTableViewCell : UITableViewCell
	{
		SpottingsViewController spottingsViewController;
		/// <summary>
		/// Set by UpdateCell; null when the spotting's bird is unknown.
		/// </summary>
		string pathToAudio = string.Empty;

		public SpottingTableViewCell (IntPtr handle) : base (handle)
		{
		}

		public SpottingTableViewCell () : base (UITableViewCellStyle.Default, "")
		{
		}

		public void UpdateCell(string birdId, string title, string description, string audioPath, SpottingsViewController viewController)
		{
			Bird bird = Bird.GetById (birdId);
			// Without a matching bird, the image is left as it was.
			if (bird != null)
				imageBird.Image = UIImage.FromBundle (Settings.IMAGE_PATH + bird.ImageFilename);
			labelTitle.Text = title;
			labelDescription.Text = description;
			pathToAudio = audioPath;
			spottingsViewController = viewController;
		}

		/// <summary>
		/// Plays the row's sound in the controller's player; a tap on the playing row stops it.
		/// </summary>
		partial void playBirdSoundButtonAction (NSObject sender)
		{
			var vc = spottingsViewController;
			// Whatever is playing is stopped and its button reset first. Tapping the playing row
			// ends there, while tapping row B while row A plays falls through and starts B.
			if (vc.player != null && vc.player.Playing) {
				vc.player.Stop ();
				vc.currentPlayingButton.SetImage (UIImage.FromBundle ("btn_play.png"), UIControlState.Normal);
				if (vc.currentPlayingButton == playBirdSoundButton)
					return;
			}
			vc.player = AVAudioPlayer.FromUrl (NSUrl.FromFilename (pathToAudio));
			// No player could be created from the path, so nothing else is changed.
			if (vc.player == null)
				return;
			vc.currentPlayingButton = playBirdSoundButton;
			vc.player.FinishedPlaying += PlayerFinishedPlaying;
			playBirdSoundButton.SetImage (UIImage.FromBundle ("btn_stop.png"), UIControlState.Normal);
			vc.player.Play ();
		}

		void PlayerFinishedPlaying (object s, AVStatusEventArgs e)
		{
			playBirdSoundButton.SetImage (UIImage.FromBundle ("btn_play.png"), UIControlState.Normal);
		}
	}

	public class SpottingTableViewSource : UITableViewSource
	{
		List<Spotting> items;
		SpottingsViewController spottingsViewController;

		public SpottingTableViewSource()
		{
		}

		public SpottingTableViewSource(SpottingsViewController viewController, List<Spotting> spottingList)
		{
			spottingsViewController = viewController;
			items = spottingList;
		}

		public override nint RowsInSection(UITableView tableview, nint section)
		{
			return items.Count;
		}

		public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
		{
			SpottingTableViewCell cell = tableView.DequeueReusableCell ("SpottingTableViewCell") as SpottingTableViewCell;
			Spotting spotting = items [indexPath.Row];
			Bird bird = Bird.GetById (spotting.birdId);
			cell.UpdateCell (spotting.birdId, spotting.Title, spotting.description,
				bird == null ? null : Settings.AUDIO_PATH + bird.AudioFilename, spottingsViewController);
			return cell;
		}

		public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
		{
			// The chosen spotting is stored on the controller before the preview is shown.
			spottingsViewController.selectedSpotting = items [indexPath.Row];
			spottingsViewController.ShowSpottingPreviewViewController ();
		}

		public override void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle editingStyle, Foundation.NSIndexPath indexPath)
		{
			if (editingStyle == UITableViewCellEditingStyle.Delete) {
				// items is the handler's own list, so DeleteSpotting removes the row's spotting from it.
				SpottingsHandler.Instance.DeleteSpotting (items [indexPath.Row]);
				// Called after the deletion so that the table's row count, taken from items,
				// already matches.
				tableView.DeleteRows (new NSIndexPath[] { indexPath }, UITableViewRowAnimation.Fade);
				// The map annotations are updated after each deleted row.
				spottingsViewController.UpdateSpottingAnnotationsMap ();
			}
		}
	}
}
