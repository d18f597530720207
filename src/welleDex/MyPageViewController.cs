/*
 * Builds a three-page swipeable view from storyboard controllers and numbers each page by its
 * position in the list. It passes the list to PageViewDataSource and shows page 0 without
 * animation.
 */
using System;
using System.Collections.Generic;
using Foundation;
using UIKit;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;


using vallera;


namespace welleDex
{
	/// <summary>
	/// My page view controller.
	/// </summary>
	[Register ("MyPageViewController")]
    public class MyPageViewController : UIPageViewController
    {
        public MyPageViewController(IntPtr handle) : base(handle)
        {
        }
			
		/// <summary>
		/// Views the did load.
		/// </summary>
        public override void ViewDidLoad()
        { 
            base.ViewDidLoad();
            var pages = new List<UIViewController>();
            foreach (var id in new[] { "FirstViewController", "SecondViewController", "ThirdViewController" })
            {
                // All three IDs must give a FirstViewController or a subclass, or the cast throws.
                var page = (FirstViewController)Storyboard.InstantiateViewController(id);
                // Count is read before Add, so the first page gets 0, the second 1 and the third
                // 2.
                page.index = pages.Count;
                pages.Add(page);
            }
            DataSource = new PageViewDataSource(pages);
            // Only the first page is set here. DataSource is assigned first, so swipes from this
            // page can reach the other pages.
            SetViewControllers(new[] { pages[0] }, UIPageViewControllerNavigationDirection.Forward, false, null);
        }
	
        private void ReleaseDesignerOutlets()
        {
            
        }
    }
} 
