// Stands in for the app's web services on api.birdid.example (recognition, data service, spotting service,
// submit, ping). The app reaches it as its http_proxy; it answers by path and keeps every request it receives.
using System.Collections.Concurrent;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandIn;

public record ReceivedRequest(string Method, string Url, string Body);

public static class WebServiceStandIn
{
	public static readonly ConcurrentQueue<ReceivedRequest> Received = new();
	// The data service's current notification (vallera.Notification JSON), set by task=setnotification.
	public static string Notification = "{}";
	static List<JsonNode> birds;

	public static WebApplication Start(int port, string birdsPath = null)
	{
		birds = JsonNode.Parse(File.ReadAllText(birdsPath ?? Path.Combine(AppContext.BaseDirectory, "standin", "birds.json"))).AsArray().ToList();
		var builder = WebApplication.CreateBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
		var app = builder.Build();
		app.Use(async (c, next) =>
		{
			var body = await new StreamReader(c.Request.Body).ReadToEndAsync();
			c.Items["body"] = body;
			if (!c.Request.Path.StartsWithSegments("/standin"))
				Received.Enqueue(new(c.Request.Method, $"{c.Request.Scheme}://{c.Request.Host}{c.Request.Path}{c.Request.QueryString}", body));
			await next();
		});
		app.MapPost("/api/v11/vallera", (HttpContext c) => Recognize(JsonNode.Parse((string)c.Items["body"])));
		app.MapGet("/ping/", () => "OK");
		app.Map("/data/", (HttpContext c) => Data(c.Request.Query, (string)c.Items["body"]));
		app.MapPost("/api/v11/spotting", () => "OK");
		app.MapGet("/api/v11/spotting", (double lat, double lon, double radius) => "OK!" + JsonSerializer.Serialize(SpottingsNear(lat, lon, radius)));
		app.MapPost("/api/v11/submit", () => "OK");
		app.MapGet("/standin/received", () => Received.ToArray());
		app.Start();
		return app;
	}

	static string Name(JsonNode b) => (string)b["name"];

	static IResult Data(IQueryCollection q, string body)
	{
		switch ((string)q["task"])
		{
			case "getnotification": return Results.Text(Notification, "application/json");
			case "setnotification": Notification = body; return Results.Text("OK");
			case "getbirditems": return Results.Json(birds.Select(Name));
			case "getbirdsbygroup":
				return Results.Json(birds.Where(b => b["sizeGroup"].ToString() == q["group"]).Select(Name).Take(int.Parse(q["n"])));
			case "allowspotting":
				return double.TryParse(q["lat"], out _) && double.TryParse(q["lon"], out _) ? Results.Text("OK") : Results.BadRequest();
			case "sendreport": case "updateuserprofileapi": case "updatesysuserprofileapi": return Results.Text("OK");
			default: return Results.NotFound();
		}
	}

	// Posted spottings (keys latitude/longitude and species or birdId) within radius metres, oldest first.
	static List<object> SpottingsNear(double lat, double lon, double radius)
	{
		var near = new List<object>();
		foreach (var r in Received.Where(r => r.Method == "POST" && r.Url.EndsWith("/api/v11/spotting")))
		{
			var s = JsonNode.Parse(r.Body);
			double la = Num(s["latitude"] ?? s["lat"]), lo = Num(s["longitude"] ?? s["lon"]);
			double dLa = (la - lat) * Math.PI / 180, dLo = (lo - lon) * Math.PI / 180;
			double h = Math.Pow(Math.Sin(dLa / 2), 2) + Math.Cos(lat * Math.PI / 180) * Math.Cos(la * Math.PI / 180) * Math.Pow(Math.Sin(dLo / 2), 2);
			if (!(2 * 6371000 * Math.Asin(Math.Sqrt(h)) <= radius)) continue;
			var id = s["species"]?.ToString() ?? s["birdId"]?.ToString();
			near.Add(new { species = birds.Where(b => (string)b["id"] == id).Select(Name).FirstOrDefault() ?? id });
		}
		return near;
	}

	static double Num(JsonNode n) => n == null ? double.NaN : double.Parse(n.ToString(), System.Globalization.CultureInfo.InvariantCulture);

	// No bird when the samples' RMS is low; else the dominant frequency (zero crossings) is placed on bands
	// spread over 500..7000 Hz, one per shipped bird in file order, and each bird scores by its distance.
	static IResult Recognize(JsonNode j)
	{
		var pcm = Convert.FromBase64String((string)j["samples"] ?? "");
		int n = pcm.Length / 2, rate = (int?)j["sampleRate"] ?? 16000, crossings = 0;
		double sum = 0;
		for (int i = 0; i < n; i++)
		{
			short s = BitConverter.ToInt16(pcm, 2 * i);
			sum += (double)s * s;
			if (i > 0 && (s >= 0) != (BitConverter.ToInt16(pcm, 2 * i - 2) >= 0)) crossings++;
		}
		double rms = n == 0 ? 0 : Math.Sqrt(sum / n), secs = (double)n / rate, freq = n == 0 ? 0 : crossings / 2.0 / secs;
		double step = 6500.0 / Math.Max(1, birds.Count - 1);
		var items = rms < 200 ? [] : birds.Select((b, k) => (b, p: Math.Round(100 * (1 - Math.Abs(freq - (500 + k * step)) / (2 * step)), 1)))
			.Where(x => x.p > 0).OrderByDescending(x => x.p)
			.Select(x => new { id = Name(x.b), percentage = x.p, count = 1, time = secs, resultText = (string)x.b["latin"] }).ToList();
		return Results.Json(new
		{
			valid = items.Count > 0, quality = (int)Math.Min(100, rms / 100), forceListen = false,
			message = items.Count > 0 ? "OK" : "Kein Vogel erkannt", batchId = (string)j["recordingId"], items
		});
	}
}
