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
    [Register ("ReportViewController")]
    partial class ReportViewController
    {
        [Outlet]
        UIKit.UIButton currentPlayingButton { get; set; }

        [Outlet]
        UIKit.UILabel labelBird1 { get; set; }

        [Outlet]
        UIKit.UILabel labelBird2 { get; set; }

        [Outlet]
        UIKit.UILabel labelBird3 { get; set; }

        [Outlet]
        UIKit.UILabel labelBird4 { get; set; }

        [Outlet]
        UIKit.UIButton labelSelectedBird { get; set; }

        [Outlet]
        UIKit.UIButton selectBird1Button { get; set; }

        [Outlet]
        UIKit.UIButton selectBird2Button { get; set; }

        [Outlet]
        UIKit.UIButton selectBird3Button { get; set; }

        [Outlet]
        UIKit.UIButton selectBird4Button { get; set; }

        [Outlet]
        UIKit.UIButton selectChoosenBirdButton { get; set; }

        [Outlet]
        UIKit.UIButton sendReportButton { get; set; }

        partial void backButtonAction (Foundation.NSObject sender);

        partial void chooseBirdButtonAction (Foundation.NSObject sender);

        partial void playButtonAction (Foundation.NSObject sender);

        partial void selectBird1ButtonAction (Foundation.NSObject sender);

        partial void selectBird2ButtonAction (Foundation.NSObject sender);

        partial void selectBird3ButtonAction (Foundation.NSObject sender);

        partial void selectBird4ButtonAction (Foundation.NSObject sender);

        partial void selectChoosenBirdButtonAction (Foundation.NSObject sender);

        partial void sendReportButtonAction (Foundation.NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (currentPlayingButton != null) {
                currentPlayingButton.Dispose ();
                currentPlayingButton = null;
            }

            if (labelBird1 != null) {
                labelBird1.Dispose ();
                labelBird1 = null;
            }

            if (labelBird2 != null) {
                labelBird2.Dispose ();
                labelBird2 = null;
            }

            if (labelBird3 != null) {
                labelBird3.Dispose ();
                labelBird3 = null;
            }

            if (labelBird4 != null) {
                labelBird4.Dispose ();
                labelBird4 = null;
            }

            if (labelSelectedBird != null) {
                labelSelectedBird.Dispose ();
                labelSelectedBird = null;
            }

            if (selectBird1Button != null) {
                selectBird1Button.Dispose ();
                selectBird1Button = null;
            }

            if (selectBird2Button != null) {
                selectBird2Button.Dispose ();
                selectBird2Button = null;
            }

            if (selectBird3Button != null) {
                selectBird3Button.Dispose ();
                selectBird3Button = null;
            }

            if (selectBird4Button != null) {
                selectBird4Button.Dispose ();
                selectBird4Button = null;
            }

            if (selectChoosenBirdButton != null) {
                selectChoosenBirdButton.Dispose ();
                selectChoosenBirdButton = null;
            }

            if (sendReportButton != null) {
                sendReportButton.Dispose ();
                sendReportButton = null;
            }
        }
    }
}
