using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
	// Starts the web-service stand-in once, makes it every HTTP client's proxy and gives the app a fresh HOME.
	public class ServiceFixture : IDisposable
	{
		public readonly WebApplication Server = WebServiceStandIn.Start(0);

		public ServiceFixture()
		{
			var url = Server.Urls.First();
			Environment.SetEnvironmentVariable("http_proxy", url);
			Environment.SetEnvironmentVariable("HTTP_PROXY", url);
			var home = Path.Combine(Path.GetTempPath(), "welledex-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(home, "Documents"));
			Environment.SetEnvironmentVariable("HOME", home);
		}

		public void Dispose()
		{
			Server.StopAsync().Wait();
		}
	}

	[CollectionDefinition("app")]
	public class AppCollection : ICollectionFixture<ServiceFixture>
	{
	}
}
