/*
 * A tutorial screen that closes itself from its close button and colors its navigation bar each
 * time it appears.
 */
using Foundation;
using System;
using UIKit;

namespace welleDex
{
    [Register ("TutorialViewController")]
    public class TutorialViewController : UIViewController
    {
        public TutorialViewController (IntPtr handle) : base (handle)
        {
        }

        [Action ("btnCloseAction:")]
        void btnCloseAction(NSObject sender)
        {
            DismissViewController (true, null);
        }


        public override void ViewDidAppear(bool animated){
            base.ViewDidAppear(animated);
            // Done after base.ViewDidAppear, on each appearance rather than once at load.
            UtilIOS.SetNavigationBackgroundColor(NavigationController);
        }
        void ReleaseDesignerOutlets()
        {
        }
    }
}
