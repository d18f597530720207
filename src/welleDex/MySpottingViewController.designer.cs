using Foundation;

namespace welleDex
{
	partial class MySpottingViewController
	{
		[Outlet]
		UIKit.UIButton btnEditDone { get; set; }

		[Outlet]
		UIKit.UIButton btnSelectedBird { get; set; }

		[Outlet]
		UIKit.UIButton btnShareOutlet { get; set; }

		[Outlet]
		UIKit.UIButton btnShowBirdDetail { get; set; }

		[Outlet]
		UIKit.UIImageView imageBird { get; set; }

		[Outlet]
		UIKit.UIImageView imageCircleImage { get; set; }

		[Outlet]
		UIKit.UIImageView imagePencilEditOutlet { get; set; }

		[Outlet]
		UIKit.UILabel labelBirdName { get; set; }

		[Outlet]
		UIKit.UILabel labelRecognizeText { get; set; }

		[Outlet]
		UIKit.UILabel labelTitle { get; set; }

		[Outlet]
		UIKit.UITableView resultTableView { get; set; }

		[Outlet]
		UIKit.UITextView textDescription { get; set; }

		[Outlet]
		UIKit.UIView ViewDescriptionText { get; set; }

		[Outlet]
		UIKit.UIImageView ViewDescriptionTextBackground { get; set; }

		[Outlet]
		UIKit.UIView ViewRecognize { get; set; }

		[Outlet]
		UIKit.UIView ViewRecognizeOffline { get; set; }

		[Outlet]
		UIKit.UIView ViewResultDetails { get; set; }

		[Action ("btnBackAction:")]
		partial void btnBackAction (NSObject sender);

		[Action ("btnChooseBirdAction:")]
		partial void btnChooseBirdAction (NSObject sender);

		[Action ("btnShowBirdDetailAction:")]
		partial void btnShowBirdDetailAction (NSObject sender);

		[Action ("btnPlayOwnSoundAction:")]
		partial void btnPlayOwnSoundAction (NSObject sender);

		[Action ("btnSaveAction:")]
		partial void btnSaveAction (NSObject sender);

		[Action ("btnShowResultAction:")]
		partial void btnShowResultAction (NSObject sender);

		[Action ("btnRecognizeAction:")]
		partial void btnRecognizeAction (NSObject sender);

		[Action ("btnShareAction:")]
		partial void btnShareAction (NSObject sender);

		[Action ("btnDeleteAction:")]
		partial void btnDeleteAction (NSObject sender);

		[Action ("btnEditDoneAction:")]
		partial void btnEditDoneAction (NSObject sender);
		
		void ReleaseDesignerOutlets ()
		{
		}
	}
}
