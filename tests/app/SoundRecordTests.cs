using System;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using StoreKit;
using vallera;
using Xunit;

namespace tests
{
	[Collection("app")]
	public class SoundRecordTests : IDisposable
	{
		/// <summary>
		/// The output for this script is s[1] through s[4], and any extra commands appended to it
		/// start at s[5].
		/// </summary>
		const string Record = "tap btnStartBirdSpottings:\nsegue SoundRecordSegue\ntap btnRAction:\nwait 5";

		public SoundRecordTests(ServiceFixture fixture)
		{
			Dispose();
			ValleRaAppSettings.Instance.MyBird.species = "Amsel";
			Environment.SetEnvironmentVariable("MIC_WAV", Path.Combine(AppContext.BaseDirectory, "Sounds", "Amsel.wav"));
		}

		public void Dispose() => UserProfileHandler.Instance.SetUserType(UserProfileHandler.USERTYPE_FREE);

		[Fact]
		public void UnpaidUserRecordsAndReturns()
		{
			Environment.SetEnvironmentVariable("GPS", "47.5,9.7");
			var s = StartTests.Run(Record);
			Assert.DoesNotContain("speaker: playing", s[3]);
			Assert.Contains("microphone: recorded", s[4]);
			Assert.Contains("== RecordViewController", s[4]);
		}

		// Pays through the billing stand-in, has the spotting service keep a spotting at lat and records there.
		static string[] RecordPaidAt(string lat, string spotted, string more)
		{
			Pay();
			Environment.SetEnvironmentVariable("GPS", lat + ",9.7");
			// Posts the spotting straight to the service at BASEURL/spotting and waits for it
			// before the app starts.
			new HttpClient().PostAsync(Constants.Variables.BASEURL + "/spotting",
				new StringContent("{\"latitude\":" + lat + ",\"longitude\":9.7,\"species\":\"" + spotted + "\"}")).Wait();
			return StartTests.Run(Record + more);
		}

		static void Pay()
		{
			// The flag is reset in finally so a failed buy run cannot leave later runs paying.
			SKPaymentQueue.StandInPaid = true;
			try { StartTests.Run("segue ShowSpottingsSegue\nsegue ShowBuySegue\ntap buyButtonAction:"); }
			finally { SKPaymentQueue.StandInPaid = false; }
		}

		// With no position the server check fails, and says so.
		[Fact]
		public void PaidRecordingWithoutPositionMarksTheCheckFailed()
		{
			Pay();
			Environment.SetEnvironmentVariable("GPS", null);
			// Clears the cached location as well as the GPS variable, so no position from an
			// earlier test remains.
			typeof(welleDex.LocationManager).GetProperty("CurrentLocation").SetValue(welleDex.LocationManager.Instance, null);
			// Zeroed first so the assertion sees exactly one increment from this run.
			welleDex.DEFAULTS.SetInt(0, "counter2");
			StartTests.Run(Record + "\nwait 1");
			Assert.Equal(1, welleDex.DEFAULTS.GetInt("counter2"));
		}

		[Fact]
		public void PaidRecordingOfTheSpottedSpeciesOpensResult()
		{
			var s = RecordPaidAt("10.1", "Amsel", "\nwait 1");
			Assert.Contains("speaker: playing", s[3]);
			Assert.Contains("== ReportViewController", s[5]);
		}

		[Fact]
		public void PaidRecordingOfAnotherSpeciesRetriesUpToTheLimit()
		{
			// Each "wait 5" lets another recording finish, so three recordings are made in total.
			// s[5] shows the not-recognised alert while still on the recording screen, and s[7]
			// opens the report.
			var s = RecordPaidAt("10.2", "Blaumeise", "\nwait 5\nwait 5\nwait 1");
			Assert.Contains("alert \"Hinweis\" \"Der Vogel wurde nicht erkannt", s[5]);
			Assert.Contains("== SoundRecordViewController", s[5]);
			Assert.Equal(3, Regex.Matches(string.Join("", s), "microphone: recorded").Count);
			Assert.Contains("== ReportViewController", s[7]);
		}
	}
}
