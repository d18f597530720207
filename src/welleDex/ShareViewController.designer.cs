// WARNING
//
// This file has been generated automatically by Xamarin Studio to store outlets and
// actions made in the UI designer. If it is removed, they will be lost.
// Manual changes to this file may not be handled correctly.
//
using Foundation;
using System.CodeDom.Compiler;

namespace welleDex
{
    [Register ("ShareViewController")]
    partial class ShareViewController
    {
        [Outlet]
        UIKit.UIImageView imageBird { get; set; }

        [Outlet]
        UIKit.UILabel labelBirdName { get; set; }

        [Outlet]
        UIKit.UIView ViewShareOutlet { get; set; }

        partial void btnBackAction (Foundation.NSObject sender);

        partial void btnShareFacebookAction (Foundation.NSObject sender);

        partial void btnShareInstagramAction (Foundation.NSObject sender);

        partial void btnShareSMSAction (Foundation.NSObject sender);

        partial void btnShareTwitterAction (Foundation.NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (imageBird != null) {
                imageBird.Dispose ();
                imageBird = null;
            }

            if (labelBirdName != null) {
                labelBirdName.Dispose ();
                labelBirdName = null;
            }

            if (ViewShareOutlet != null) {
                ViewShareOutlet.Dispose ();
                ViewShareOutlet = null;
            }
        }
    }
}
