/*
 * Calls the data service with task queries and the spotting service under BASEURL, all on one
 * shared HttpClient. Bird name lists are fetched synchronously and read as JSON string lists,
 * reports and spotting checks go out asynchronously, and Position builds the location part of the
 * queries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace vallera
{
	/// <summary>
	/// Calls of the data service (bird lists, reports, spotting checks) and the spotting service.
	/// </summary>
	public static class Web
	{
		static readonly HttpClient client = new HttpClient();

		public static string GenerateUserKey()
		{
			// Format N gives 32 hex digits without hyphens; GenerateSessionID keeps the hyphenated
			// form.
			return Guid.NewGuid().ToString("N");
		}

		public static string GenerateSessionID()
		{
			return Guid.NewGuid().ToString();
		}

		public static List<string> GetFirstBirdNameByGroup(int group, int number)
		{
			// With group 2 and number 4 the query is task=getbirdsbygroup&group=2&n=4.
			return GetNames("task=getbirdsbygroup&group=" + group + "&n=" + number);
		}

		public static List<string> GetBirdItemsList()
		{
			return GetNames("task=getbirditems");
		}

		static List<string> GetNames(string task)
		{
			// Send and .Result block the calling thread until the whole body is read.
			var msg = client.Send(new HttpRequestMessage(HttpMethod.Get, Globals.Instance.getdataServiceURL + task));
			return JsonConvert.DeserializeObject<List<string>>(msg.Content.ReadAsStringAsync().Result);
		}

		/// <summary>
		/// Reports whether the identified species was right, with the recording it came from.
		/// </summary>
		public static async Task<bool> SendReportToServer(string sound, string species, string selectedSpecies, bool correct, int playedTimes)
		{
			// recording is null when the sound path names no file, so the report goes out without
			// audio.
			var json = JsonConvert.SerializeObject(new {
				sound, species, selectedSpecies, correct, playedTimes,
				recording = File.Exists(sound) ? Convert.ToBase64String(File.ReadAllBytes(sound)) : null
			});
			var msg = await client.PostAsync(Globals.Instance.getdataServiceURL + "task=sendreport",
				new StringContent(json, Encoding.UTF8, "application/json"));
			return msg.IsSuccessStatusCode;
		}

		public static Task<HttpResponseMessage> AllowSpotting(double latitude, double longitude, int radius)
		{
			return client.GetAsync(Globals.Instance.getdataServiceURL + "task=allowspotting&" + Position(latitude, longitude, radius));
		}

		/// <summary>
		/// The answer's body is "OK!" followed by a JSON list of BirdItemModel.
		/// </summary>
		public static HttpResponseMessage GetSpottingGroup(double latitude, double longitude, int radius)
		{
			return client.Send(new HttpRequestMessage(HttpMethod.Get,
				Constants.Variables.BASEURL + Constants.Variables.SPOTTING + "?" + Position(latitude, longitude, radius)));
		}

		static string Position(double latitude, double longitude, int radius)
		{
			// Invariant culture keeps a decimal point whatever the device language, e.g.
			// lat=47.5&lon=8.25&radius=100.
			return string.Format(CultureInfo.InvariantCulture, "lat={0}&lon={1}&radius={2}", latitude, longitude, radius);
		}
	}
}
