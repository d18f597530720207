using UIKit;

namespace welleDex
{
	public static class UtilIOS
	{
		public static void SetNavigationBackgroundColor (UINavigationController navigationController)
		{
			if (navigationController == null)
				return;
			navigationController.NavigationBar.BarTintColor = UIColor.FromRGB (76, 145, 65);
		}

		public static void ShowSimpleAlert (string title, string message, string button)
		{
			var top = UIApplication.SharedApplication.KeyWindow.RootViewController;
			while (top.PresentedViewController != null)
				top = top.PresentedViewController;
			var alert = UIAlertController.Create (title, message, UIAlertControllerStyle.Alert);
			alert.AddAction (UIAlertAction.Create (button, UIAlertActionStyle.Default, null));
			top.PresentViewController (alert, true, null);
		}

		/// <summary>
		/// Closes every screen above the main screen, wherever this one was shown from.
		/// </summary>
		public static void ReturnToStart (this UIViewController controller)
		{
			var navigationController = (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController;
			navigationController.DismissViewController (true, null);
			navigationController.PopToRootViewController (true);
		}

		/// <summary>
		/// Leaves this screen the way it was opened: popped when pushed, dismissed when presented.
		/// </summary>
		public static void Leave (this UIViewController controller)
		{
			if (controller.NavigationController != null)
				controller.NavigationController.PopViewController (true);
			else
				controller.DismissViewController (true, null);
		}
	}
}
