/*
 * Tests that drive the app through its console, with Console input fed a command script and the
 * printed output split at each "\n> " prompt so each index holds what one command produced. The
 * constructor sets the user's bird to species "Kohlmeise", group 1, and the report tests expect
 * that bird. RunOn starts the app on a chosen storyboard screen, while StartTests.Run starts it on
 * the main screen. All tests share app singletons such as ValleRaAppSettings and
 * WebServiceStandIn, and the "app" collection keeps xUnit from running them in parallel with each
 * other.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using StandIn;
using UIKit;
using vallera;
using welleDex;
using Xunit;

namespace tests
{
	[Collection("app")]
	public class RegisterTests
	{
		public RegisterTests(ServiceFixture fixture)
		{
			ValleRaAppSettings.Instance.MyBird.species = "Kohlmeise";
			ValleRaAppSettings.Instance.MyBird.group = 1;
		}

		/// <summary>
		/// Runs its action only once, on the first ReadLine, and then clears it, so later reads
		/// just return script lines.
		/// </summary>
		class Hook : StringReader
		{
			Action a;
			public Hook(string s, Action a) : base(s) { this.a = a; }
			public override string ReadLine() { a?.Invoke(); a = null; return base.ReadLine(); }
		}

		// Starts the app and pushes the storyboard's screen of that id (made ready by setUp) on the main screen.
		static string[] RunOn(string id, string commands, Action<UIViewController> setUp = null)
		{
			var (i, o, w) = (Console.In, Console.Out, new StringWriter());
			// The action runs when the app reads the leading "show" line, so s[1] shows the pushed
			// screen and the script's own commands start at s[2].
			Console.SetIn(new Hook("show\n" + commands + "\nquit\n", () => {
				var vc = UIStoryboard.FromName("Main", null).InstantiateViewController(id);
				setUp?.Invoke(vc);
				((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).PushViewController(vc, true);
			}));
			Console.SetOut(w);
			// Restoring both streams in finally keeps a failed run from leaving later tests
			// reading this script or writing into this writer.
			try { UIApplication.Main(new string[0]); } finally { Console.SetIn(i); Console.SetOut(o); }
			// Removing "\r" first keeps Windows line endings from breaking the split on "\n> ".
			return w.ToString().Replace("\r", "").Split("\n> ");
		}

		[Fact]
		public void RegisterAlertsValidatesStoresAndShowsUserOnNextStart()
		{
			// The empty-field tap gives the alert in s[2], gender pick 1 shows "female" in s[6],
			// the incomplete email "hans@" gives the email message in s[9], and the final OK
			// returns to the main screen in s[11].
			var s = StartTests.Run("segue ShowRegisterSegue\ntap okButtonAction:\nalert 0\ntap btnGender\npick 1\ntap btnOKAction:\n" +
				"type textFieldUsername Hans\ntype textFieldAge 30\ntype textFieldEmail hans@\ntype textFieldEmail hans@example.org\ntap okButtonAction:");
			Assert.Contains("labelVersion: label \"App-Version: 2.1\"", s[1]);
			Assert.Contains("alert \"Nicht alle Felder ausgefüllt!\"", s[2]);
			Assert.Contains("btnGender: button \"female\"", s[6]);
			Assert.Contains("Ihre Email stimmt", s[9]);
			Assert.Contains("== IntroSceneViewController", s[11]);
			// Sets the private static field to null so the second run cannot show the user still
			// held in memory and must show the stored one.
			typeof(ValleRaAppSettings).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			s = StartTests.Run("segue ShowRegisterSegue\ntype textFieldUsername Fritz\ntap btnGender\npick 0\ntap btnOKAction:");
			Assert.Contains("textFieldEmail: field \"hans@example.org\"", s[1]);
			Assert.Contains("textFieldUsername: field \"Hans\"", s[1]);
			// Reads the user key after the second run, so the label must match the key held after
			// that run.
			Assert.Contains("labelUserKey: label \"UserKey: " + ValleRaAppSettings.Instance.Customer.userKey + "\"", s[1]);
			Assert.Contains("textFieldUsername: field \"Fritz\"", s[5]);
		}

		[Fact]
		public void ReportListsGroupAndIsSent()
		{
			// s[1] is the shown screen, s[2] is after the select tap, s[4] is after the wait, and
			// s[5] reports that ShareSegue is not available there.
			var s = RunOn("ReportViewController", "tap selectBird2ButtonAction:\ntap sendReportButtonAction:\nwait 2\nsegue ShareSegue");
			Assert.Contains("labelBird4: label \"Buchfink\"", s[1]);
			Assert.Contains("labelSelectedBird: button \"Kohlmeise\"", s[2]);
			Assert.Contains("analytics: event social/CorrectResult/True", s[4]);
			Assert.Contains("! no segue ShareSegue here", s[5]);
			var j = JObject.Parse(WebServiceStandIn.Received.Last(r => r.Url.Contains("task=sendreport")).Body);
			Assert.Equal(("Kohlmeise", "Kohlmeise", true), ((string)j["species"], (string)j["selectedSpecies"], (bool)j["correct"]));
		}

		[Fact]
		public void PickedBirdComesBackToReportAndIsSent()
		{
			// The bird list in s[2] marks the user's bird with "*", "pick 3" chooses Rotkehlchen,
			// and that name must reach the label, the stored repairBirdName and the sent report.
			var s = RunOn("ReportViewController", "segue SelectBirdSegue\npick 3\ntap btnOKAction:\ntap selectChoosenBirdButtonAction:\ntap sendReportButtonAction:\nwait 2");
			Assert.Contains("[2] Kohlmeise *", s[2]);
			Assert.Contains("[5] Haussperling", s[2]);
			Assert.Contains("labelSelectedBird: button \"Rotkehlchen\"", s[4]);
			Assert.Equal("Rotkehlchen", ValleRaAppSettings.Instance.Customer.repairBirdName);
			Assert.Contains("labelSelectedBird: button \"Rotkehlchen\"", s[5]);
			var j = JObject.Parse(WebServiceStandIn.Received.Last(r => r.Url.Contains("task=sendreport")).Body);
			Assert.Equal(("Rotkehlchen", false), ((string)j["selectedSpecies"], (bool)j["correct"]));
		}

		[Fact]
		public void ShareButtonsSendTheBird()
		{
			// The setUp action gives the share screen its bird before it is pushed, so s[1]
			// already shows "Amsel".
			var s = RunOn("ShareViewController", "tap btnShareSMSAction:\ntap btnShareFacebookAction:\ntap btnShareTwitterAction:",
				vc => ((ShareViewController)vc).SetItem(Bird.GetByName("Amsel")));
			Assert.Contains("labelBirdName: label \"Amsel\"", s[1]);
			Assert.Contains("sms to : SMS Message send", s[2]);
			Assert.Contains("share facebook: Amsel", s[3]);
			Assert.Contains("share twitter: Amsel [image Images/Amsel.png]", s[4]);
		}
	}
}
