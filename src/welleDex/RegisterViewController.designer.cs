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
    [Register ("RegisterViewController")]
    partial class RegisterViewController
    {
        [Outlet]
        UIKit.UIButton btnGender { get; set; }

        [Outlet]
        UIKit.UIImageView imageViewStatus { get; set; }

        [Outlet]
        UIKit.UILabel labelUserKey { get; set; }

        [Outlet]
        UIKit.UILabel labelVersion { get; set; }

        [Outlet]
        UIKit.UIButton okButton { get; set; }

        [Outlet]
        UIKit.UITextField textFieldAge { get; set; }

        [Outlet]
        UIKit.UITextField textFieldEmail { get; set; }

        [Outlet]
        UIKit.UILabel textFieldStatus { get; set; }

        [Outlet]
        UIKit.UITextField textFieldUsername { get; set; }

        [Action ("backButtonAction:")]
        partial void backButtonAction (Foundation.NSObject sender);

        [Action ("changeGenderAction:")]
        partial void changeGenderAction (Foundation.NSObject sender);

        [Action ("disclaimerButtonAction:")]
        partial void disclaimerButtonAction (Foundation.NSObject sender);

        [Action ("okButtonAction:")]
        partial void okButtonAction (Foundation.NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (btnGender != null) {
                btnGender.Dispose ();
                btnGender = null;
            }

            if (imageViewStatus != null) {
                imageViewStatus.Dispose ();
                imageViewStatus = null;
            }

            if (labelUserKey != null) {
                labelUserKey.Dispose ();
                labelUserKey = null;
            }

            if (labelVersion != null) {
                labelVersion.Dispose ();
                labelVersion = null;
            }

            if (okButton != null) {
                okButton.Dispose ();
                okButton = null;
            }

            if (textFieldAge != null) {
                textFieldAge.Dispose ();
                textFieldAge = null;
            }

            if (textFieldEmail != null) {
                textFieldEmail.Dispose ();
                textFieldEmail = null;
            }

            if (textFieldStatus != null) {
                textFieldStatus.Dispose ();
                textFieldStatus = null;
            }

            if (textFieldUsername != null) {
                textFieldUsername.Dispose ();
                textFieldUsername = null;
            }
        }
    }
}
