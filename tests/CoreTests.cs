/*
 * Exercises the app's core handlers against WebServiceStandIn. Spottings are saved, reloaded,
 * updated and deleted through SpottingsHandler, the user profile is stored locally and sent to the
 * data service, settings are written to settings.json, and the reachability event is checked. The
 * tests share the handlers' singletons and the process-wide Received queue, so checks on requests
 * either filter that queue by URL and body or count only the entries added after a recorded
 * length.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using StandIn;
using vallera;
using Xunit;

namespace tests
{
	[Collection("app")]
	public class CoreTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so CreateSpottingDB runs before every test in
		/// this class.
		/// </summary>
		public CoreTests() { Globals.Instance._handler.CreateSpottingDB(); }

		/// <summary>
		/// Clearing the in-memory list first means the result comes only from what ReloadSpottings
		/// reads back, not from the object the test added. It gives null when no reloaded spotting
		/// has the id, and SingleOrDefault throws if two do.
		/// </summary>
		static Spotting Reload(string spottingId)
		{
			SpottingsHandler.Instance.spottings.items.Clear();
			SpottingsHandler.Instance.ReloadSpottings();
			return SpottingsHandler.Instance.spottings.items.SingleOrDefault(s => s.spottingId == spottingId);
		}

		/// <summary>
		/// Adds the spotting to the handler and saves it with one ordinary result item and one NBC
		/// item, so a reload can be checked field by field.
		/// </summary>
		static Spotting Saved(string birdId)
		{
			var s = new Spotting("Amsel am Teich", "im Garten", birdId, "rec1");
			s.result = new Result(0) { quality = 3, speciesInArea = 4 };
			s.result.AddResultItem(new ResultItem("Amsel", 46.5, 7.25, 500, 10, 3, 2, new DateTime(2026, 5, 1), 4.5, "1101"));
			s.result.AddNBCSResultItem(new ResultItemNBC("Kohlmeise", 0.25f));
			SpottingsHandler.Instance.AddSpotting(s);
			SpottingsHandler.Instance.SaveSpotting(s);
			return s;
		}

		[Fact]
		public void SpottingSavedReloadedUpdatedDeleted()
		{
			var h = SpottingsHandler.Instance;
			var s = Saved("12");
			var back = Reload(s.spottingId);
			// The spotting was built with "rec1" and reads back with recordingFile "rec1.wav".
			Assert.Equal(("Amsel am Teich", "im Garten", "rec1.wav", 4, 3), (back.Title, back.description, back.recordingFile, back.result.speciesInArea, back.result.quality));
			var item = back.result.items.Single();
			Assert.Equal(("Amsel", 2u, 4.5, "1101"), (item.birdId, item.hitCounter, item.totalDuration, item.hitMap));
			Assert.Equal(("Kohlmeise", 0.25f), (back.result.nbcsItems.Single().birdId, back.result.nbcsItems.Single().birdconfidence));

			// The update also posts the spotting. That post is not awaited here, so the test polls
			// Received for up to 5 s for a POST whose body carries the new title.
			h.UpdateSpotting(back, "Drossel", "am Bach", "13");
			Assert.True(SpinWait.SpinUntil(() => WebServiceStandIn.Received.Any(r => r.Method == "POST" && r.Url.EndsWith("/api/v11/spotting") && r.Body.Contains("\"Drossel\"")), 5000));
			back = Reload(s.spottingId);
			Assert.Equal(("Drossel", "am Bach", "13"), (back.Title, back.description, back.birdId));

			// The overload without title arguments must still store a changed flag such as
			// collected.
			back.collected = true;
			h.UpdateSpotting(back);
			Assert.True(Reload(s.spottingId).collected);

			h.DeleteSpotting(back);
			Assert.Null(Reload(s.spottingId));
		}

		[Fact]
		public void SpottingWithoutNumericBirdIdIsNotReloaded()
		{
			var s = Saved("Amsel");
			Assert.Null(Reload(s.spottingId));
			// The spotting was added to the handler's list but is not reloaded, so the test
			// removes it itself.
			SpottingsHandler.Instance.DeleteSpotting(s);
		}

		[Fact]
		public void ProfileSavedAndLoadedBack()
		{
			var p = UserProfileHandler.Instance;
			(p.username, p.useremail, p.uniqueAppId, p.startViewRecord, p.firstTimeStarted) = ("Eva", "eva@example.org", "app-1", 7, 0);
			Globals.Instance.GenderList.SelectedIndex = UserProfileHandler.FEMALE;
			Globals.Instance.AgeList.SelectedIndex = 3;
			p.SetUserType(UserProfileHandler.USERTYPE_TRIAL);
			p.SaveSettings();

			// Passing true lets Activator call the non-public parameterless constructor, which
			// gives a second handler beside Instance. Its values can therefore only come from what
			// SaveSettings stored, not from the singleton's fields.
			var loaded = (UserProfileHandler)Activator.CreateInstance(typeof(UserProfileHandler), true);
			// firstTimeStarted was set to 0 before saving, but the handler built afterwards is
			// expected to report 1.
			Assert.Equal(("Eva", "eva@example.org", "app-1", 7, 1, 3, UserProfileHandler.USERTYPE_TRIAL, 1),
				(loaded.username, loaded.useremail, loaded.uniqueAppId, loaded.startViewRecord, loaded.gender, loaded.age, loaded.userType, loaded.firstTimeStarted));
		}

		[Fact]
		public async Task ProfileSentToDataService()
		{
			UserProfileHandler.Instance.username = "Eva Maria";
			// Received keeps every request since the server started, so only entries after this
			// count belong to this save.
			int before = WebServiceStandIn.Received.Count;
			Assert.True(await UserProfileHandler.Instance.SaveSettingsDB());
			var urls = WebServiceStandIn.Received.Skip(before).Select(r => r.Url).Where(u => u.Contains("/data/?task=update")).ToList();
			// The save must send exactly 10 data-service update requests.
			Assert.Equal(10, urls.Count);
			// The space in the username travels as "+" in the query, and frurl must equal the
			// URL-encoded recording URL.
			Assert.Contains(urls, u => u.Contains("task=updatesysuserprofileapi") && u.Contains("username=Eva+Maria") && u.Contains("&frurl=" + WebUtility.UrlEncode(Globals.Instance.getSaveRecordingURL)));
			Assert.Contains(urls, u => u.Contains("task=updateuserprofileapi") && u.Contains("&appver=2.1.14&stage=Release"));
		}

		[Fact]
		public void SettingChangedIsInItsFile()
		{
			Settings.Instance.SetStringValue("Location", "46.5,7.25");
			Settings.Instance.SetIntValue("uploadCounter", 2);
			// settings.json holds a JSON array of objects with key and value, and the integer
			// setting is stored as the string "2".
			var items = JArray.Parse(File.ReadAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "settings.json")));
			Assert.Equal(new[] { "46.5,7.25", "2" }, new[] { "Location", "uploadCounter" }.Select(k => (string)items.Single(i => (string)i["key"] == k)["value"]));
		}

		[Fact]
		public void ReachabilityChangeIsRaised()
		{
			using var changed = new ManualResetEventSlim();
			// The handler is added before the status query, so an event raised while that query
			// runs is still counted.
			EventHandler h = (s, e) => changed.Set();
			ReachabilityIOS.ReachabilityIOS.ReachabilityChanged += h;
			Assert.Equal(ReachabilityIOS.NetworkStatus.ReachableViaWiFiNetwork, ReachabilityIOS.ReachabilityIOS.InternetConnectionStatus());
			Assert.True(changed.Wait(5000));
			// Removing the handler keeps the static event from signalling a disposed
			// ManualResetEventSlim in later tests.
			ReachabilityIOS.ReachabilityIOS.ReachabilityChanged -= h;
		}
	}
}
