/*
 * Tests for the spottings list and map, which store spottings through SpottingsHandler and then
 * run the app. GPS is fixed at 47.37,8.54, which appears as the "Deine Position" pin. Open waits
 * half a second and then opens the list, so s[2] is the list and later commands start at s[3]. The
 * constructor calls CreateSpottingDB before each test, but the tests do not all clear earlier
 * rows.
 */
using System;
using vallera;
using Xunit;

namespace tests
{
	[Collection("app")]
	public class SpottingsTests
	{
		const string Open = "wait 0.5\ntap btnMySpottingsOutlet";

		public SpottingsTests()
		{
			Environment.SetEnvironmentVariable("GPS", "47.37,8.54");
			Globals.Instance._handler.CreateSpottingDB();
		}

		// A spotting recorded at 46.<birdId>,7.5, stored as a saved result stores it.
		static void Save(string title, string birdId)
		{
			// Builds the latitude from the text "46." + birdId, so id "2" gives 46.2, which the
			// map assertions look for.
			var s = new Spotting(title, "Notiz " + title, birdId, "rec") { latitude = double.Parse("46." + birdId), longitude = 7.5 };
			s.result = new Result(0);
			SpottingsHandler.Instance.SaveSpotting(s);
		}

		[Fact]
		public void ListAndMapShowSavedSpottings()
		{
			Save("Garten", "2");
			// The list and the map pins appear in s[2], and after the map tap s[3] shows the table
			// hidden.
			var s = StartTests.Run(Open + "\ntap btnMapViewAction:");
			Assert.Contains("labelTitle: label \"Garten\"", s[2]);
			Assert.Contains("imageBird: image Images/Blaumeise.png", s[2]);
			Assert.Contains("\"Garten\" 46.2,7.5", s[2]);
			Assert.Contains("\"Deine Position\" 47.37,8.54", s[2]);
			Assert.Matches("SpottingsTableView: table [^\\n]*hidden", s[3]);
		}

		[Fact]
		public void PinCalloutOpensTheSpottingAndOwnPinHasNone()
		{
			// Empties both the database rows and the in-memory list so the map holds only "Wald"
			// and the user's own pin.
			Globals.Instance._handler._db.conn.DeleteAll<SpottingRow>();
			SpottingsHandler.Instance.spottings.items.Clear();
			Save("Wald", "5");
			// "pin 1" selects the own pin, whose callout has no button. "pin 0" selects "Wald",
			// whose callout opens MySpottingViewController in s[7]. The "\n! " checks make sure no
			// command was rejected.
			var s = StartTests.Run(Open + "\npin 1\ncallout\npin 0\npin 0\ncallout");
			Assert.Contains("\"Deine Position\" 47.37,8.54 *", s[3]);
			Assert.Contains("map: no callout button", s[4]);
			Assert.DoesNotContain("\n! ", s[3] + s[4]);
			Assert.Contains("\"Wald\" 46.5,7.5 *", s[6]);
			Assert.DoesNotContain("\n! ", s[5] + s[6]);
			Assert.Contains("== MySpottingViewController", s[7]);
		}

		[Fact]
		public void RowPlaysAndSwipedRowStaysGoneAfterRestart()
		{
			Save("Hecke", "3");
			Save("Feld", "4");
			// Row 1 plays its bird sound, and deleting row 0 removes "Feld". The second run checks
			// that the deletion was stored and "Hecke" is still there.
			var s = StartTests.Run(Open + "\ntap playBirdSoundButtonAction: 1\ndelete SpottingsTableView 0");
			Assert.Contains("playing Kohlmeise.wav", s[3]);
			Assert.DoesNotContain("\"Feld\"", s[4]);
			s = StartTests.Run(Open);
			Assert.DoesNotContain("\"Feld\"", s[2]);
			Assert.Contains("\"Hecke\"", s[2]);
		}

		[Fact]
		public void AddWithoutSavedSpottingAlerts()
		{
			// The alert is expected because no new spotting was saved.
			var s = StartTests.Run(Open + "\ntap btnAddSpottingAction:");
			Assert.Contains("alert \"ValleRa\" \"Keine neue Beobachtung gefunden.\"", s[3]);
		}

		[Fact]
		public void MapScreenShowsTheSpottings()
		{
			Save("Ufer", "6");
			var s = StartTests.Run(Open + "\nsegue MapSpottingSegue");
			Assert.Contains("== SpottingsMapViewController", s[3]);
			Assert.Contains("\"Ufer\" 46.6,7.5", s[3]);
		}
	}
}
