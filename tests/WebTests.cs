/*
 * Calls the app's Web methods against WebServiceStandIn and takes every expected bird name from
 * the same standin/birds.json that the service loads, so the checks follow that file's order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StandIn;
using vallera;
using Xunit;

namespace tests
{
	[Collection("app")]
	public class WebTests
	{
		static readonly JArray birds = JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "standin", "birds.json")));

		[Fact]
		public async Task ReportSentIsReceived()
		{
			Assert.True(await Web.SendReportToServer("none.wav", "Amsel", "Blaumeise", false, 2));
			// Last, because Received also holds sendreport requests from earlier tests.
			var r = WebServiceStandIn.Received.Last(x => x.Url.StartsWith("http://api.birdid.example/data/?task=sendreport"));
			var j = JObject.Parse(r.Body);
			Assert.Equal(("Amsel", "Blaumeise", false, 2), ((string)j["species"], (string)j["selectedSpecies"], (bool)j["correct"], (int)j["playedTimes"]));
		}

		[Fact]
		public void BirdItemsListNamesTheShippedBirds()
		{
			Assert.Equal(birds.Select(b => (string)b["name"]), Web.GetBirdItemsList());
		}

		[Fact]
		public void FirstBirdNamesOfAGroup()
		{
			var group = birds.Where(b => (int)b["sizeGroup"] == 1).Select(b => (string)b["name"]).Take(2);
			Assert.Equal(group, Web.GetFirstBirdNameByGroup(1, 2));
		}

		[Fact]
		public async Task SpottingGroupNearAPostedSpotting()
		{
			var bird = birds[2];
			Globals.Instance._handler.CreateSpottingDB();
			// Saving and syncing posts the spotting, and the spotting service answers group
			// queries from such posts.
			await new SpottingModel("Meise", "", (string)bird["id"], "rec") { latitude = 46.5, longitude = 7.25, result = new Result(0) }.SaveAndSyncDBAsync();

			Assert.True((await Web.AllowSpotting(46.5002, 7.25, 70)).IsSuccessStatusCode);
			// 46.5002 lies about 22 m north of the posted 46.5, inside the 70 m radius. Last is
			// used because spottings posted by earlier tests at the same place come first in the
			// reply.
			Assert.Equal((string)bird["name"], Group(46.5002, 7.25).Last().species);
			// 46.51 lies about 1.1 km away, so nothing falls within 70 m.
			Assert.Empty(Group(46.51, 7.25));
		}

		static List<BirdItemModel> Group(double lat, double lon)
		{
			var body = Web.GetSpottingGroup(lat, lon, 70).Content.ReadAsStringAsync().Result;
			Assert.StartsWith("OK!", body);
			// The body is "OK!" followed by a JSON array, so Substring(3) leaves only the array.
			return JsonConvert.DeserializeObject<List<BirdItemModel>>(body.Substring(3));
		}
	}
}
