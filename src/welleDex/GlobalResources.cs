/*
 * Dialog texts, in German, shared through one Instance built when the class is first used.
 */
namespace welleDex
{
	/// <summary>
	/// Texts of the app's dialogs.
	/// </summary>
	public class GlobalResources
	{
		/// <summary>
		/// The fields are readonly, so the texts are fixed once this instance exists.
		/// </summary>
		public static readonly GlobalResources Instance = new GlobalResources ();

		public readonly string DialogHintTitle = "Hinweis";
		public readonly string DialogOK = "OK";
		public readonly string DialogCancel = "Abbrechen";
		public readonly string DialogReportListen = "Mit ValleRa+ können Sie sich die Vogelstimmen anhören.";
		public readonly string DialogResultTryAgain = "Der Vogel wurde nicht erkannt. Bitte versuchen Sie es noch einmal.";
	}
}
