using vallera;

namespace welleDex
{
	/// <summary>
	/// Shows the alert for a state of the screen named by Path.
	/// </summary>
	public class AlertFactory
	{
		public string Path { get; set; }

		public void ChooseAlert (byte state)
		{
			if (Path == AppConstants.CLASS_SPOTTINGS_VIEW_CONTROLLER && state == (byte)AppConstants.SpottingStates.NoSpottings)
				UtilIOS.ShowSimpleAlert ("ValleRa", "Keine neue Beobachtung gefunden.", "OK");
		}
	}
}
