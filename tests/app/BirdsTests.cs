/*
 * Drives the bird index and the single bird page through StartTests.Run. Run takes a
 * newline-separated script, and s[k] is read as the screen dump after the k-th command. An
 * optional action presents a controller or changes bird data before the script's show command.
 */
using System;
using System.IO;
using System.Linq;
using UIKit;
using Xunit;

namespace tests
{
	[Collection("app")]
	public class BirdsTests
	{
		/// <summary>
		/// Single throws unless exactly one line of the dump holds the quoted name, so a name that
		/// occurs inside another bird's row must not match twice.
		/// </summary>
		static string Row(string screen, string name) => screen.Split('\n').Single(l => l.Contains("\"" + name + "\""));

		[Fact]
		public void IndexListsBirdsAndFiltersByColour()
		{
			// Colour 3 is tapped twice: the first tap narrows the table from 6 rows to 2, and the
			// second brings all 6 back.
			var s = StartTests.Run("tap btnStartBirdIndex:\ntap ButtonColor3Action:\ntap ButtonColor3Action:");
			Assert.Contains("AllBirdsTableView: table 6 rows", s[1]);
			Assert.Contains("AllBirdsTableView: table 2 rows", s[2]);
			Assert.Contains("\"Blaumeise\"", s[2]);
			Assert.Contains("\"Kohlmeise\"", s[2]);
			Assert.Contains("btn_f_select_yellow.png", s[2]);
			Assert.Contains("AllBirdsTableView: table 6 rows", s[3]);
		}

		// A bird whose name is part of another listed bird's name is a bird of its own.
		[Fact]
		public void ColourFilterKeepsBirdWhoseNameIsInAnother()
		{
			var s = StartTests.Run("show\ntap ButtonColor3Action:", () => {
				UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(UIStoryboard.FromName("Main", null).InstantiateViewController("BirdsViewController"), true, null);
				// Copies the second entry of the app's own birds.json in the base directory and
				// renames it "Blau" with id "7". The name is part of "Blaumeise", and the filter
				// must still list it, giving 3 rows.
				var blau = Newtonsoft.Json.Linq.JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "birds.json")))[1];
				(blau["id"], blau["name"]) = ("7", "Blau");
				vallera.BirdHandler.Instance.data.AllBirds.Add(blau.ToObject<vallera.Bird>());
			});
			Assert.Contains("AllBirdsTableView: table 3 rows", s[2]);
			Assert.Contains("\"Blau\"", s[2]);
		}

		[Fact]
		public void RowOpensAndClosesOneAtATime()
		{
			// Row 1 opens Blaumeise's play button. Row 3 opens Rotkehlchen's and hides
			// Blaumeise's. Tapping row 3 again hides Rotkehlchen's, so at most one row is open at
			// a time.
			var s = StartTests.Run("tap btnStartBirdIndex:\nrow AllBirdsTableView 1\nrow AllBirdsTableView 3\nrow AllBirdsTableView 3");
			Assert.EndsWith("button hidden", Row(s[1], "Blaumeise").Trim());
			Assert.EndsWith("playBirdSoundButton: button", Row(s[2], "Blaumeise").Trim());
			Assert.EndsWith("button hidden", Row(s[3], "Blaumeise").Trim());
			Assert.EndsWith("playBirdSoundButton: button", Row(s[3], "Rotkehlchen").Trim());
			Assert.EndsWith("button hidden", Row(s[4], "Rotkehlchen").Trim());
		}

		[Fact]
		public void RowPlaysItsBirdSound()
		{
			// The wait of 2 s lets the sound end, so the row shows btn_play.png again in s[4].
			var s = StartTests.Run("tap btnStartBirdIndex:\nrow AllBirdsTableView 2\ntap playBirdSoundButtonAction: 2\nwait 2");
			Assert.Contains("playing Kohlmeise.wav", s[3]);
			Assert.Contains("btn_stop.png", Row(s[3], "Kohlmeise"));
			Assert.Contains("btn_play.png", Row(s[4], "Kohlmeise"));
		}

		[Fact]
		public void SingleBirdPageShowsSwipesWithWrappingAndPlays()
		{
			// Opens the single bird page as a result row would.
			var s = StartTests.Run("show\nswipe left\nswipe right\nswipe right\ntap btnSingleBirdPlaySoundAction:\nwait 1\nswipe right\ntap btnSingleBirdPlaySoundAction:", () => {
				// SetBird runs before the controller is presented, so the first dump already shows
				// Amsel.
				var vc = (welleDex.ArchiveSingleBirdViewController)UIStoryboard.FromName("Main", null).InstantiateViewController("ArchiveSingleBirdViewController");
				vc.SetBird(vallera.Bird.GetByName("Amsel"));
				UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(vc, true, null);
			});
			Assert.Contains("labelHeader: label \"Amsel\"", s[1]);
			Assert.Contains("Turdus merula", s[1]);
			Assert.Contains("labelHeader: label \"Haussperling\"", s[2]);
			Assert.Contains("labelHeader: label \"Amsel\"", s[3]);
			Assert.Contains("labelHeader: label \"Blaumeise\"", s[4]);
			Assert.Contains("playing Blaumeise.wav", s[5]);
			// s[8] follows the last play tap, after a right swipe from Blaumeise has reached
			// Kohlmeise.
			Assert.Contains("playing Kohlmeise.wav", s[8]);
		}
	}
}
