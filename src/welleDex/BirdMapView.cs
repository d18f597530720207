/*
 * A small panel with a bird image and a title that slides into the bottom of a given view and is
 * removed on dismiss. The image and label start hidden, are shown only when the slide animation
 * finishes, and are hidden again by Dismiss, so each Show repeats the same sequence.
 */
using Foundation;
using System;
using CoreGraphics;
using UIKit;

namespace welleDex
{
    [Register ("BirdMapView")]
	public partial class BirdMapView : UIView
	{
		static bool UserInterfaceIdiomIsPhone {
			get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; }
		}
		UIView parentView;
		CGPoint slideCenter;

        public BirdMapView (IntPtr handle) : base (handle)
        {
        }

		public BirdMapView()
		{
			ImageViewBird = new UIImageView (new CGRect (0, 0, 100, 100));
			labelBirdTitle = new UILabel (new CGRect(0,0, 200, 100));

			ImageViewBird.Hidden = true;
			labelBirdTitle.Hidden = true;
			AddSubview (ImageViewBird);
			AddSubview (labelBirdTitle);
		}

		/// <summary>
		/// Slides in at the bottom of the given view; the texts show when the slide ends.
		/// </summary>
		public void Show (UIView view)
		{
			// The panel's center sits 100 points above the bottom edge; for bounds of 320 by 568
			// it moves to (160, 468).
			slideCenter = new CGPoint (view.Bounds.Width / 2, view.Bounds.Height - 100);
			view.AddSubview (this);
			UIView.Animate (0.3, () => Center = slideCenter, SlideStopped);
		}

		public void Dismiss ()
		{
			ImageViewBird.Hidden = true;
			labelBirdTitle.Hidden = true;
			RemoveFromSuperview ();
		}

        public void SetImage (UIImage image)
	 	{
			ImageViewBird.Image = image;
        }

		public void SetText(string text)
		{
			labelBirdTitle.Text = text;
		}


		[Export("slideAnimationFinished")]
		private void SlideStopped ()
		{
			parentView = Superview;
			Center = slideCenter;

			ImageViewBird.Hidden = false;
			labelBirdTitle.Hidden = false;
		}



		[Outlet]
		UIImageView ImageViewBird { get; set;}

		[Outlet]
		UILabel labelBirdTitle { get; set;}

		void ReleaseDesignerOutlets()
		{
		}

	}

}
