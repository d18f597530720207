namespace welleDex
{
	partial class SimpleResultTableViewCell
	{
		[Foundation.Outlet]
		UIKit.UIButton btnPlaySound { get; set; }

		[Foundation.Outlet]
		UIKit.UIImageView imageLine { get; set; }

		[Foundation.Outlet]
		UIKit.UILabel labelTitle { get; set; }

		[Foundation.Action ("btnPlaySoundAction:")]
		partial void btnPlaySoundAction (Foundation.NSObject sender);

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
