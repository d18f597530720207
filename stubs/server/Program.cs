// Stands in for the app's web services on the command line: dotnet run --project stubs/server -- --port 8099 [--birds path]
var port = Array.IndexOf(args, "--port") is var i and >= 0 ? int.Parse(args[i + 1]) : 8099;
var b = Array.IndexOf(args, "--birds");
var app = StandIn.WebServiceStandIn.Start(port, b >= 0 ? args[b + 1] : null);
Console.WriteLine("web-service stand-in listening on " + string.Join(", ", app.Urls) + " (use as http_proxy)");
app.WaitForShutdown();
