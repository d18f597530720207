namespace welleDex
{
	partial class SpottingTableViewCell
	{
		[Foundation.Outlet]
		UIKit.UIImageView imageBird { get; set; }

		[Foundation.Outlet]
		UIKit.UILabel labelDescription { get; set; }

		[Foundation.Outlet]
		UIKit.UILabel labelTitle { get; set; }

		[Foundation.Outlet]
		UIKit.UIButton playBirdSoundButton { get; set; }

		[Foundation.Action ("playBirdSoundButtonAction:")]
		partial void playBirdSoundButtonAction (Foundation.NSObject sender);

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
