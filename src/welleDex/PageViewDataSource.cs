/*
 * Feeds a page view controller from a fixed list of controllers, stepping by list position with no
 * wrap-around at either end.
 */
using System.Collections.Generic;
using UIKit;

namespace welleDex
{
	public class PageViewDataSource : UIPageViewControllerDataSource
	{
		List<UIViewController> pages = new List<UIViewController>();

		public PageViewDataSource(List<UIViewController> pages)
		{
			this.pages = pages;
		}

		public override UIViewController GetPreviousViewController (UIPageViewController pageViewController, UIViewController referenceViewController)
		{
			var index = pages.IndexOf (referenceViewController);
			// IndexOf gives -1 for a controller not in the list, so both 0 and -1 return null.
			return index > 0 ? pages [index - 1] : null;
		}

		public override UIViewController GetNextViewController (UIPageViewController pageViewController, UIViewController referenceViewController)
		{
			var index = pages.IndexOf (referenceViewController);
			// With three pages, index 2 returns null (no page after the last), and -1 also returns
			// null.
			return index >= 0 && index < pages.Count - 1 ? pages [index + 1] : null;
		}
	}
}
