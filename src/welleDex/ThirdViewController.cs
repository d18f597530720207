using Foundation;
using UIKit;

namespace welleDex
{
	//welleDex.ThirdViewController
	public partial class ThirdViewController : FirstViewController
	{
		/// <summary>
		/// Adds nothing to the base page yet.
		/// </summary>
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad();
		}
	}
}
