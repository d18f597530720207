using Foundation;
using UIKit;


namespace welleDex
{
	/// <summary>
	/// About page view controller.
	/// </summary>
	[Register ("AboutPageViewController")]
    public class AboutPageViewController : UIPageViewController
	{




		private void ReleaseDesignerOutlets ()
		{

		}

		public override void ViewDidLoad ()
		{
		}
	}
}
