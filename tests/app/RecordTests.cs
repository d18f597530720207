/*
 * Records through the app with its microphone fed from the WAV file named by the MIC_WAV variable,
 * and WebServiceStandIn names a bird by the tone's pitch. Record has five commands, so s[4]
 * follows the save and s[5] the 3 s wait. Last reads the newest request body for a path, and Saved
 * counts stored Result rows for the current recordingId.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using StandIn;
using vallera;
using Xunit;

namespace tests
{
	[Collection("app")]
	public class RecordTests
	{
		const string Record = "tap btnStartBirdSpottings:\ntap recordButtonAction:\nwait 1\ntap btnSaveAction:\nwait 3";

		// The result screen's play flags are statics that a run quit on that screen leaves set.
		public RecordTests(ServiceFixture fixture)
		{
			ResultService.playedRecording = ResultService.playedTopResult = false;
		}

		// A 3 s 16 kHz mono WAV of a sine tone (0 Hz: silence).
		internal static string Wav(int hz)
		{
			// The path depends only on hz, so a later call with the same tone overwrites the file.
			var path = Path.Combine(Path.GetTempPath(), "mic-" + hz + ".wav");
			using var w = new BinaryWriter(File.Create(path));
			// The RIFF size is 36 plus 96000 data bytes, which is 48000 16-bit samples.
			w.Write("RIFF"u8.ToArray()); w.Write(36 + 96000); w.Write("WAVEfmt "u8.ToArray());
			// fmt chunk: 16 bytes, PCM (1), one channel, 16000 Hz, 32000 bytes/s (16000 × 2),
			// block align 2, 16 bits.
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(16000); w.Write(32000); w.Write((short)2); w.Write((short)16);
			w.Write("data"u8.ToArray()); w.Write(96000);
			for (int i = 0; i < 48000; i++)
				w.Write((short)(8000 * Math.Sin(2 * Math.PI * hz * i / 16000)));
			return path;
		}

		static string[] Run(int hz, string more = "")
		{
			Environment.SetEnvironmentVariable("MIC_WAV", Wav(hz));
			return StartTests.Run(Record + more);
		}

		/// <summary>
		/// Throws if no received request ends with the path.
		/// </summary>
		static JObject Last(string path) => JObject.Parse(WebServiceStandIn.Received.Last(r => r.Url.EndsWith(path)).Body);

		static int Saved() => Globals.Instance._handler._db.conn.ExecuteScalar<int>("SELECT count(*) FROM Result WHERE batchId = ?", ResultItemHandler.Instance.recordingId);

		[Theory]
		[InlineData(500, "Amsel")]
		[InlineData(3100, "Kohlmeise")]
		public void RecordedSongOpensResultWithItsBird(int hz, string bird)
		{
			// The tones map to birds: 500 Hz to Amsel, 3100 Hz to Kohlmeise.
			var s = Run(hz);
			Assert.Contains("microphone: recorded current", s[4]);
			Assert.True((bool)Last("/api/v11/vallera")["final"]);
			Assert.Contains("event result/bird-found/", s[5]);
			Assert.Contains("== ResultViewController", s[5]);
			Assert.Contains("bestResultLabel: label \"" + bird + "\"", s[5]);
			Assert.Contains("[0] btnPlaySound: button; imgBird: image Images/" + bird + ".png", s[5]);
			Assert.Equal(bird, ValleRaAppSettings.Instance.MyBird.species);
		}

		[Fact]
		public void SilenceReportsNoBirdAndSecondTapStopsAndSaveSendsTheStoppedPart()
		{
			// The extra commands give s[6] after the second record tap, s[7] after the save and
			// s[8] after the 2 s wait.
			var s = Run(0, "\ntap recordButtonAction:\ntap btnSaveAction:\nwait 2");
			Assert.Contains("event result/no-bird-found/", s[5]);
			Assert.Contains("== RecordViewController", s[5]);
			Assert.Contains("event click/stop-recording/", s[6]);
			// "\n! " begins a reported error line, and there must be none after saving the stopped
			// part.
			Assert.DoesNotContain("\n! ", s[7]);
			Assert.Contains("event result/no-bird-found/", s[8]);
		}

		// A save 2.5 s into a 20 s part (two 1 s steps counted) sends it and ends the next part after the 18 s left.
		[Fact]
		public void SaveEndsTheNextPartAfterTheTimeLeft()
		{
			Environment.SetEnvironmentVariable("MIC_WAV", Wav(0));
			StartTests.Run("tap btnStartBirdSpottings:\ntap recordButtonAction:\nwait 2.5\ntap btnSaveAction:\ntap recordButtonAction:");
			var vc = UIKit.UIApplication.SharedApplication.KeyWindow.RootViewController;
			// Walks down to the topmost presented controller, a navigation controller whose top is
			// the record screen.
			while (vc.PresentedViewController != null)
				vc = vc.PresentedViewController;
			var record = ((UIKit.UINavigationController)vc).TopViewController;
			// Reads the private field uploadTimer1 by reflection. Its Interval is in milliseconds.
			var timer = (System.Timers.Timer)typeof(welleDex.RecordViewController).GetField("uploadTimer1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(record);
			Assert.Equal(18000, timer.Interval);
		}

		[Fact]
		public void ResultPlaysRecordingAndRowClipSavesAndOpensBirdAndBothGoBack()
		{
			// After Record: wait (s[6]), row clip (s[7]), recording (s[8]), save (s[9]), row
			// (s[10]), back (s[11]), back (s[12]). The first playback can show in s[5] or s[6].
			var s = Run(1800, "\nwait 1\ntap btnPlaySoundAction: 0\ntap playRecordingButtonAction:\ntap saveResultAction:\nrow resultTableView 0\ntap btnSingleBirdBackAction:\ntap backButtonAction:");
			Assert.Contains("speaker: playing current", s[5] + s[6]);
			Assert.Contains("speaker: playing Blaumeise.wav", s[7]);
			Assert.Contains("speaker: playing current", s[8]);
			Assert.Contains("saveResultButton: button hidden", s[9]);
			Assert.Equal(1, Saved());
			Assert.Contains("== ArchiveSingleBirdViewController", s[10]);
			Assert.Contains("labelHeader: label \"Blaumeise\"", s[10]);
			Assert.Contains("== ResultViewController", s[11]);
			Assert.Contains("== RecordViewController", s[12]);
		}

		// Save and OK keep the result as one spotting: listed after a new start at the GPS fix, with its own
		// recording, and known to the spotting service there.
		[Fact]
		public void SavedResultIsOneSpottingAfterRestart()
		{
			Environment.SetEnvironmentVariable("GPS", "47.4,8.61");
			Run(1800, "\ntap saveResultAction:\ntap resultReportOKButtonAction:\nwait 2");
			var id = ResultItemHandler.Instance.recordingId;
			// Exactly one SpottingRow may point at this recording's .wav file.
			Assert.Equal(1, Globals.Instance._handler._db.conn.ExecuteScalar<int>("SELECT count(*) FROM SpottingRow WHERE recordingFile LIKE ?", "%" + id + ".wav"));
			// 47.4002 lies about 22 m from the GPS fix, inside the 70 m radius.
			var near = Web.GetSpottingGroup(47.4002, 8.61, 70).Content.ReadAsStringAsync().Result;
			Assert.EndsWith("{\"species\":\"Blaumeise\"}]", near);
			// Emptying the in-memory list makes the list screen load spottings from storage, as a
			// new start would.
			SpottingsHandler.Instance.spottings.items.Clear();
			var s = StartTests.Run("segue ShowSpottingsSegue\nrow SpottingsTableView 0\ntap btnPlayOwnSoundAction:");
			Assert.Contains("[0] \"Blaumeise\" 47.4,8.61", s[1]);
			Assert.Contains("speaker: playing " + id + ".wav", s[3]);
		}

		[Fact]
		public void OkStoresAndPostsTheResult()
		{
			Run(4400, "\ntap resultReportOKButtonAction:\nwait 1.5");
			var post = Last("/api/v11/submit");
			Assert.Equal("result", (string)post["type"]);
			// post["ref"] names the key that holds the result, and items[0] is its top bird,
			// Rotkehlchen for 4400 Hz.
			Assert.Equal("Rotkehlchen", (string)post[(string)post["ref"]]["items"][0]["id"]);
			Assert.Equal(1, Saved());
		}
	}
}
