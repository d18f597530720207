/*
 * Tests the single-spotting screen opened from the spotting list. Open waits, taps My Spottings
 * and opens row 0, so s[3] is the spotting screen and later steps follow from s[4]. Every test
 * gets GPS set to 47.37,8.54 and a new call of CreateSpottingDB. Stored reads the SpottingItem row
 * straight from the database to check what a screen action persisted.
 */
using System;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using StandIn;
using vallera;
using Xunit;

namespace tests
{
	[Collection("app")]
	public class MySpottingTests
	{
		const string Open = "wait 0.5\ntap btnMySpottingsOutlet\nrow SpottingsTableView 0";

		public MySpottingTests(ServiceFixture fixture)
		{
			Environment.SetEnvironmentVariable("GPS", "47.37,8.54");
			Globals.Instance._handler.CreateSpottingDB();
		}

		// The newest spotting is the list's first row; its recording is a 500 Hz tone.
		static Spotting Save(string birdId, params string[] found)
		{
			// RecordTests.Wav(500) writes mic-500.wav to the temp folder. The extension is cut off
			// here, and PlaysItsRecording expects "mic-500.wav" to play.
			var s = new Spotting("Teich", "Am Morgen", birdId, RecordTests.Wav(500).Replace(".wav", ""));
			s.result = new Result(0);
			foreach (var b in found)
				s.result.AddResultItem(new ResultItem(b, 80));
			SpottingsHandler.Instance.SaveSpotting(s);
			return s;
		}

		static SpottingItem Stored(Spotting s) => Globals.Instance._handler._db.conn.Find<SpottingItem>(s.Id);

		[Fact]
		public void ShowsSpottingWithResultAndOpensRowBird()
		{
			Save("2", "Kohlmeise");
			var s = StartTests.Run(Open + "\nrow resultTableView 0\ntap btnSingleBirdBackAction:");
			Assert.Contains("labelTitle: label \"Teich\"", s[3]);
			// The spotting's birdId "2" is shown by name, here Blaumeise.
			Assert.Contains("labelBirdName: label \"Blaumeise\"", s[3]);
			Assert.Contains("imageBird: image Images/Blaumeise.png", s[3]);
			Assert.Contains("textDescription: text \"Am Morgen\"", s[3]);
			Assert.Contains("[0] btnPlaySound: button bg=Images/ico-play.png; imageLine: image -; labelTitle: label \"Kohlmeise\"", s[3]);
			Assert.Contains("ViewRecognize: view hidden", s[3]);
			Assert.Contains("labelHeader: label \"Kohlmeise\"", s[4]);
			Assert.Contains("== MySpottingViewController", s[5]);
		}

		// The save keeps the one stored spotting and posts it to the spotting service under its own id and recording.
		[Fact]
		public void NewDescriptionAndPickedBirdAreStoredAndSynced()
		{
			var spotting = Save("2", "Amsel");
			// Counts rows in both spotting tables, so a save that adds a copy to either one
			// changes the total.
			Func<int> localRows = () => Globals.Instance._handler._db.conn.ExecuteScalar<int>("SELECT (SELECT count(*) FROM SpottingRow) + (SELECT count(*) FROM Spotting)");
			int rows = localRows();
			// s[4] is after typing, s[5] after edit done, s[6] the bird picker with the current
			// bird starred, s[8] after OK. Pick 4 selects Buchfink, stored as id "5".
			var s = StartTests.Run(Open + "\ntype textDescription Ein Grünspecht\ntap btnEditDoneAction:\ntap btnChooseBirdAction:\npick 4\ntap btnOKAction:\ntap btnSaveAction:\nwait 1");
			Assert.Contains("btnEditDone: button\n", s[4]);
			Assert.Contains("btnEditDone: button hidden", s[5]);
			Assert.Contains("[1] Blaumeise *", s[6]);
			Assert.Contains("labelBirdName: label \"Buchfink\"", s[8]);
			Assert.Equal(("Ein Grünspecht", "5"), (Stored(spotting).description, Stored(spotting).birdId));
			Assert.Equal(rows, localRows());
			JObject post = null;
			// The post is sent in the background, so the test polls for up to 5 s for the newest
			// POST carrying this spotting's id.
			Assert.True(SpinWait.SpinUntil(() => (post = WebServiceStandIn.Received.Where(r => r.Method == "POST" && r.Url.EndsWith("/api/v11/spotting"))
				.Select(r => JObject.Parse(r.Body)).LastOrDefault(j => (string)j["spottingId"] == spotting.spottingId)) != null, 5000));
			Assert.Equal((spotting.recordingFile, "Ein Grünspecht", "5"), ((string)post["recordingFile"], (string)post["description"], (string)post["birdId"]));
		}

		// A bird the list does not know is stored as "0", an id the next start can load; a new title is kept too.
		[Fact]
		public void UnknownBirdIsStoredAsNoneAndNewTitleIsKept()
		{
			// Id "9" is not in the bird list, and the save stores it as "0".
			var spotting = Save("9", "Amsel");
			StartTests.Run(Open + "\ntap btnSaveAction:\nwait 1");
			Assert.Equal("0", Stored(spotting).birdId);
			SpottingsHandler.Instance.UpdateSpotting(spotting, "Wald", "", "3");
			Assert.Equal("Wald", spotting.Title);
		}

		[Fact]
		public void EmptyDescriptionIsStoredEmpty()
		{
			var spotting = Save("2", "Amsel");
			// A type command with no text clears the description.
			StartTests.Run(Open + "\ntype textDescription\ntap btnSaveAction:");
			Assert.Equal("", Stored(spotting).description);
		}

		[Fact]
		public void PlaysItsRecording()
		{
			Save("1", "Amsel");
			var s = StartTests.Run(Open + "\ntap btnPlayOwnSoundAction:");
			Assert.Contains("speaker: playing mic-500.wav", s[4]);
		}

		[Fact]
		public void WithoutResultIsRecognizedThroughTheService()
		{
			Save("1");
			var s = StartTests.Run(Open + "\ntap btnRecognizeAction:\nwait 2");
			// Without a result, s[3] shows ViewRecognize. After the tap and 2 s, s[5] lists Amsel,
			// which the service matches to the 500 Hz recording.
			Assert.Contains("ViewRecognize: view\n", s[3]);
			Assert.Contains("ViewResultDetails: view hidden", s[3]);
			Assert.Contains("[0] btnPlaySound: button bg=Images/ico-play.png; imageLine: image -; labelTitle: label \"Amsel\"", s[5]);
			Assert.Contains("ViewRecognize: view hidden", s[5]);
		}

		[Fact]
		public void SharesItsBird()
		{
			Save("3", "Amsel");
			var s = StartTests.Run(Open + "\ntap btnShareAction:");
			Assert.Contains("== ShareViewController", s[4]);
			Assert.Contains("labelBirdName: label \"Kohlmeise\"", s[4]);
		}

		[Fact]
		public void BackReturnsToTheList()
		{
			Save("3", "Amsel");
			Assert.Contains("== SpottingsViewController", StartTests.Run(Open + "\ntap btnBackAction:")[4]);
		}

		[Fact]
		public void DeleteRemovesItAndGoesBack()
		{
			var spotting = Save("3", "Amsel");
			var s = StartTests.Run(Open + "\ntap btnDeleteAction:");
			Assert.Contains("== SpottingsViewController", s[4]);
			Assert.Null(Stored(spotting));
		}
	}
}
