/*
 * Run is the driver that the other test classes use: it feeds the script followed by "quit" as
 * Console input, captures Console output while UIApplication.Main runs, and splits the output at
 * each "\n> " prompt. An optional action runs on the first read, before the first command. The
 * tests here cover the main screen, the timed notification banner, and paging through the About
 * and tutorial screens.
 */
using System;
using System.IO;
using StandIn;
using Xunit;

namespace tests
{
	[Collection("app")]
	public class StartTests
	{
		public StartTests(ServiceFixture fixture)
		{
		}

		// Does first on the main loop once the app has started, before the first command.
		class Hook : StringReader
		{
			Action a;
			public Hook(string s, Action a) : base(s) { this.a = a; }
			public override string ReadLine() { a?.Invoke(); a = null; return base.ReadLine(); }
		}

		// Starts the app, types the commands and returns what it printed: [0] the start screen, [i] after command i.
		internal static string[] Run(string commands, Action first = null)
		{
			var (input, output) = (Console.In, Console.Out);
			var printed = new StringWriter();
			// The appended "quit" ends the session after the given commands.
			Console.SetIn(new Hook(commands + "\nquit\n", first));
			Console.SetOut(printed);
			try { UIKit.UIApplication.Main(new string[0]); }
			finally { Console.SetIn(input); Console.SetOut(output); }
			return printed.ToString().Replace("\r", "").Split("\n> ");
		}

		[Fact]
		public void StartShowsMainScreenAndOpensBirdIndex()
		{
			var s = Run("tap btnStartBirdIndex:");
			Assert.Contains("== IntroSceneViewController", s[0]);
			Assert.Contains("== BirdsViewController", s[1]);
		}

		[Fact]
		public void NotificationAppearsHidesAndOpensItsUrl()
		{
			var id = Guid.NewGuid().ToString();
			// The fresh id makes the title unique, so the label assertion can only match this
			// run's notification. Its timer is 2.
			WebServiceStandIn.Notification = "{\"id\":\"" + id + "\",\"title\":\"Kuckuck " + id + "\",\"url\":\"http://www.birdsong.example/k\",\"timer\":2}";
			try {
				// The banner is hidden at start, shown after 11 seconds, hidden again after 2.5
				// more, shown by the first tap and hidden by the second tap, which also opens the
				// URL.
				var s = Run("wait 11\nwait 2.5\ntap btnNotificationAction:\ntap btnNotificationAction:");
				Assert.Equal(new[] { true, false, true, false, true }, Array.ConvertAll(s[..5], x => x.Contains("NotificationView hidden")));
				Assert.Contains("NotificationLabelOutlet: label \"Kuckuck " + id + "\"", s[1]);
				Assert.Contains("open http://www.birdsong.example/k", s[4]);
			} finally {
				// Resets to "{}" even when an assertion fails, so other tests get no notification.
				WebServiceStandIn.Notification = "{}";
			}
		}

		[Fact]
		public void AboutPagesPageThroughAndClose()
		{
			// There are four About pages: s[5] is back on Third after the right swipe, s[6] is the
			// main screen after start, and s[8] is the main screen after close.
			var s = Run("segue ShowAboutSegue\nswipe left\nswipe left\nswipe left\nswipe right\ntap btnStartAction:\nsegue ShowAboutSegue\ntap btnCloseAboutAction:");
			string[] pages = { "First", "Second", "Third", "Fourth", "Third" };
			for (int i = 0; i < pages.Length; i++)
				Assert.Contains("-- " + pages[i] + "AboutViewController", s[i + 1]);
			Assert.Contains("== IntroSceneViewController", s[6]);
			Assert.Contains("== IntroSceneViewController", s[8]);
		}

		[Fact]
		public void TutorialPagesPageThroughAndClose()
		{
			// The third left swipe stays on Third in s[4], and the second visit reaches Third in
			// s[8] before start returns to the main screen in s[9].
			var s = Run("segue ShowTutorialSegue\nswipe left\nswipe left\nswipe left\ntap btnCloseAction:\nsegue ShowTutorialSegue\nswipe left\nswipe left\ntap btnStartAction:");
			string[] pages = { "First", "Second", "Third", "Third" };
			for (int i = 0; i < pages.Length; i++)
				Assert.Contains("-- " + pages[i] + "ViewController", s[i + 1]);
			Assert.Contains("== IntroSceneViewController", s[5]);
			Assert.Contains("-- ThirdViewController", s[8]);
			Assert.Contains("== IntroSceneViewController", s[9]);
		}
	}
}
