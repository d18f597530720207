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
    [Register ("SoundRecordViewController")]
    partial class SoundRecordViewController
    {
        [Outlet]
        UIKit.UIButton backButton { get; set; }

        [Outlet]
        UIKit.UIButton btnPlayRecording { get; set; }

        [Outlet]
        UIKit.UIButton btnR { get; set; }

        partial void backButtonAction (Foundation.NSObject sender);

        partial void btnPlayRecordingAction (Foundation.NSObject sender);

        partial void btnRAction (Foundation.NSObject sender);

        void ReleaseDesignerOutlets()
        {
            if (backButton != null) {
                backButton.Dispose ();
                backButton = null;
            }

            if (btnPlayRecording != null) {
                btnPlayRecording.Dispose ();
                btnPlayRecording = null;
            }

            if (btnR != null) {
                btnR.Dispose ();
                btnR = null;
            }
        }
    }
}
