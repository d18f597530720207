/*
 * Shows a one-button hint alert and returns it so the caller can keep or close it.
 */
using UIKit;

namespace welleDex
{
	public class AlertSubmit
	{
		public UIAlertView ShowAlert (string text)
		{
			var alert = new UIAlertView (GlobalResources.Instance.DialogHintTitle, text, null, GlobalResources.Instance.DialogOK);
			alert.Show ();
			return alert;
		}
	}
}
