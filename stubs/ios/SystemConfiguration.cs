// Stands in for SystemConfiguration's NetworkReachability: a target counts as reachable when the http_proxy (or, without
// one, the host on port 80) answers a TCP connect; once scheduled with a notification set, the notification is called
// once on the main loop with the current flags.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CoreFoundation;
using Foundation;

namespace SystemConfiguration
{
	[Flags]
	public enum NetworkReachabilityFlags
	{
		Reachable = 2, IsWWAN = 262144
	}

	public class NetworkReachability
	{
		public delegate void Notification (NetworkReachabilityFlags flags);

		readonly string host;
		Notification notification;
		bool scheduled;

		public NetworkReachability (string address) { host = address; }
		public NetworkReachability (IPAddress ip) { }

		public bool TryGetFlags (out NetworkReachabilityFlags flags)
		{
			flags = Answers () ? NetworkReachabilityFlags.Reachable : 0;
			return true;
		}

		bool Answers ()
		{
			var proxy = Environment.GetEnvironmentVariable ("http_proxy") ?? Environment.GetEnvironmentVariable ("HTTP_PROXY");
			string h = host;
			int port = 80;
			if (!string.IsNullOrEmpty (proxy)) {
				var u = new Uri (proxy.Contains ("://") ? proxy : "http://" + proxy);
				h = u.Host; port = u.Port;
			}
			if (string.IsNullOrEmpty (h)) return false;
			try {
				using var c = new TcpClient ();
				return c.ConnectAsync (h, port).Wait (1000) && c.Connected;
			} catch (Exception) { return false; }
		}

		public void SetNotification (Notification callback) { notification = callback; Tell (); }

		public bool Schedule (CFRunLoop runLoop, NSString mode) { scheduled = true; Tell (); return true; }

		void Tell ()
		{
			var n = notification;
			if (scheduled && n != null)
				Task.Run (() => { TryGetFlags (out var f); MainThread.Post (() => { if (notification == n) n (f); }); });
		}
	}
}
