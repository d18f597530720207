/*
 * Reports network reachability as a NetworkStatus and raises ReachabilityChanged when the system
 * signals a change. Each status method builds its NetworkReachability monitor on its first call.
 * It registers OnChange on that monitor and schedules it on the calling thread's run loop, then
 * reads the current flags through Status. The monitors and their callbacks live in static fields,
 * so each monitor is built once per process and stays scheduled.
 */
using System;
using System.Net;
using CoreFoundation;
using UIKit;
using CoreGraphics;
using ObjCRuntime;

namespace ReachabilityIOS
{
	public static class ReachabilityIOS
	{
		static SystemConfiguration.NetworkReachability adHocWiFiNetworkReachability;
		static SystemConfiguration.NetworkReachability defaultRouteReachability;
		static SystemConfiguration.NetworkReachability remoteHostReachability;
		static SystemConfiguration.NetworkReachability.Notification ReachStatusChangedNotification;
		static SystemConfiguration.NetworkReachability.Notification reachabilityChangedNotification;
		static SystemConfiguration.NetworkReachability.Notification reachabilityChangedWiFiNotification;

		public static event EventHandler ReachabilityChanged;

		static void OnChange (SystemConfiguration.NetworkReachabilityFlags flags)
		{
			// The handler is copied to a local so that one removed between the null check and the
			// call cannot cause a null invocation. The flags are not passed on, so subscribers
			// call the status methods to learn the new state.
			var handler = ReachabilityChanged;
			if (handler != null)
				handler (null, EventArgs.Empty);
		}

		/// <summary>
		/// Notifies OnChange while scheduled on the run loop.
		/// </summary>
		static SystemConfiguration.NetworkReachability Monitor (SystemConfiguration.NetworkReachability monitor, SystemConfiguration.NetworkReachability.Notification notification)
		{
			monitor.SetNotification (notification);
			monitor.Schedule (CFRunLoop.Current, CFRunLoop.ModeDefault);
			return monitor;
		}

		static NetworkStatus Status (SystemConfiguration.NetworkReachability monitor)
		{
			SystemConfiguration.NetworkReachabilityFlags flags;
			// A failed flag read counts as unreachable. Otherwise IsWWAN chooses cellular over
			// Wi-Fi: Reachable alone gives ReachableViaWiFiNetwork, and Reachable plus IsWWAN
			// gives ReachableViaCarrierDataNetwork.
			if (!monitor.TryGetFlags (out flags) || (flags & SystemConfiguration.NetworkReachabilityFlags.Reachable) == 0)
				return NetworkStatus.NotReachable;
			return (flags & SystemConfiguration.NetworkReachabilityFlags.IsWWAN) != 0 ? NetworkStatus.ReachableViaCarrierDataNetwork : NetworkStatus.ReachableViaWiFiNetwork;
		}

		public static NetworkStatus RemoteHostStatus ()
		{
			// HostName is read only here, on the first call; changing it later does not rebuild
			// the monitor.
			if (remoteHostReachability == null)
				remoteHostReachability = Monitor (new SystemConfiguration.NetworkReachability (HostName), ReachStatusChangedNotification = OnChange);
			return Status (remoteHostReachability);
		}

		public static NetworkStatus InternetConnectionStatus ()
		{
			if (defaultRouteReachability == null)
				defaultRouteReachability = Monitor (new SystemConfiguration.NetworkReachability (IPAddress.Any), reachabilityChangedNotification = OnChange);
			return Status (defaultRouteReachability);
		}

		public static string HostName = null;
	}
}
