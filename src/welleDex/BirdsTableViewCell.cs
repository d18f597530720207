using System;
using Foundation;
using UIKit;
using vallera;
using AVFoundation;
using Google.Analytics;

//Shows a list item with birds on the "all birds" page
namespace welleDex
{
	//welleDex.BirdsTableViewCell
	public partial class BirdsTableViewCell : UITableViewCell
	{
		public string pathToAudio;
		private BirdsViewController birdsViewController;

		public BirdsTableViewCell (IntPtr handle) : base (handle)
		{
		}

		public BirdsTableViewCell() : base (){
		}

		//On the "all birds" screen
		public void UpdateCell (Bird bird, BirdsViewController bvc){
			//Setting labelBirdName
			LabelBirdName.Text = bird.Name;
			nfloat width = UIScreen.MainScreen.Bounds.Width;

			//Take images according to the bird and set UIImage on the cell
			ImageBird.Image = UIImage.FromBundle (Settings.IMAGE_PATH + bird.ImageFilename);
			pathToAudio = bird.AudioFilename;
			birdsViewController = bvc;
			playBirdSoundButton.Hidden = !bird.IsOpen;

			//Size of the bird image
			nfloat imgWidth = UIScreen.MainScreen.Bounds.Width/2 - 15;
			// Fixed sizes override the half-width value above: 140 on screens of 320 points or
			// less, 170 otherwise.
			if (width <= 320) {
				imgWidth = 140.0f;
			} else {
				imgWidth = 170.0f;
			}

			//Set boundries
			ImageBird.ContentMode = UIViewContentMode.ScaleAspectFit;
			ImageBird.Frame = new CoreGraphics.CGRect (15.0, 15.0, imgWidth, imgWidth);
			LabelBirdName.Frame = new CoreGraphics.CGRect (25.0, imgWidth + 20.0, imgWidth - 20.0, 20.0);
			// The play button starts just left of the screen's centre, beside the image.
			playBirdSoundButton.Frame = new CoreGraphics.CGRect (width/2 - 5.0, 25.0, 120.0, 120.0);
		}

		//Only an open row shows its play button
		public void ChangeOpen (){
			playBirdSoundButton.Hidden = !playBirdSoundButton.Hidden;
		}

		//Bird sound play button
		[Action ("playBirdSoundButtonAction:")]
		private void playBirdSoundButtonAction(NSObject sender){

			//Analytics
			var tracker = GAI.SharedInstance.DefaultTracker;
			tracker.Set (GaiConstants.ScreenName, "Details Bird");
			tracker.Send (DictionaryBuilder.CreateEvent ("click", "Button", "play-bird-sound", null).Build ());

			//External function to handle the clicks
			birdsViewController.birdClicked (this);
		}
	}
}
