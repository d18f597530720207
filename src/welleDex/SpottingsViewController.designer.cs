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
    [Register ("SpottingsViewController")]
    partial class SpottingsViewController
    {
        [Outlet]
        UIKit.UIButton ButtonList { get; set; }

        [Outlet]
        UIKit.UIButton ButtonMap { get; set; }

        [Outlet]
        UIKit.UIView BuyValleRaPlusView { get; set; }

        [Outlet]
        MapKit.MKMapView SpottingsMapView { get; set; }

        [Outlet]
        UIKit.UITableView SpottingsTableView { get; set; }

        partial void btnAddSpottingAction (Foundation.NSObject sender);

        partial void btnBackAction (Foundation.NSObject sender);

        partial void btnListeViewAction (Foundation.NSObject sender);

        partial void btnMapViewAction (Foundation.NSObject sender);

        partial void btnPlayBirdSound (Foundation.NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (ButtonList != null) {
                ButtonList.Dispose ();
                ButtonList = null;
            }

            if (ButtonMap != null) {
                ButtonMap.Dispose ();
                ButtonMap = null;
            }

            if (BuyValleRaPlusView != null) {
                BuyValleRaPlusView.Dispose ();
                BuyValleRaPlusView = null;
            }

            if (SpottingsMapView != null) {
                SpottingsMapView.Dispose ();
                SpottingsMapView = null;
            }

            if (SpottingsTableView != null) {
                SpottingsTableView.Dispose ();
                SpottingsTableView = null;
            }
        }
    }
}
