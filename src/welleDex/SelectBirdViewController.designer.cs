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
    [Register ("SelectBirdViewController")]
    partial class SelectBirdViewController
    {
        [Outlet]
        UIKit.UIPickerView pickerBirdList { get; set; }

        partial void bntCancelAction (Foundation.NSObject sender);

        partial void btnOKAction (Foundation.NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (pickerBirdList != null) {
                pickerBirdList.Dispose ();
                pickerBirdList = null;
            }
        }
    }
}
