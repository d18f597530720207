/*
 * Builds a four-page about screen from storyboard controllers and hands them to a data source for
 * swiping. It then shows the first page without animation.
 */
using System;
using System.Collections.Generic;
using Foundation;
using UIKit;


namespace welleDex
{
	/// <summary>
	/// About page view controller.
	/// </summary>
	[Register ("AboutPageViewController")]
    public class AboutPageViewController : UIPageViewController
	{
		public AboutPageViewController (IntPtr handle) : base (handle)
		{
		}




		private void ReleaseDesignerOutlets ()
		{

		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
			var pages = new List<UIViewController> ();
			foreach (var id in new [] { "FirstAboutViewController", "SecondAboutViewController", "ThirdAboutViewController", "FourthAboutViewController" }) {
				// Each storyboard ID is cast to FirstAboutViewController, so all four must be that
				// type or a subclass, or the cast throws.
				var page = (FirstAboutViewController)Storyboard.InstantiateViewController (id);
				// The index is read before Add, so the pages get 0 to 3 in list order.
				page.index = pages.Count;
				pages.Add (page);
			}
			DataSource = new PageViewAboutDataSource (pages);
			SetViewControllers (new [] { pages [0] }, UIPageViewControllerNavigationDirection.Forward, false, null);
		}
	}
}
