using Foundation;
using UIKit;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;


using vallera;


namespace welleDex
{
	/// <summary>
	/// My page view controller.
	/// </summary>
	[Register ("MyPageViewController")]
    public class MyPageViewController : UIPageViewController
    {
			
		/// <summary>
		/// Views the did load.
		/// </summary>
        public override void ViewDidLoad()
        { 
        }
	
        private void ReleaseDesignerOutlets()
        {
            
        }
    }
} 
