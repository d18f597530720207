using System;
using UIKit;
using CoreGraphics;
using ObjCRuntime;

namespace ReachabilityIOS
{
	/// <summary>
	/// Tracks network reachability for the whole app through static state, so there is one shared
	/// set of monitors.
	/// </summary>
	public static class ReachabilityIOS
	{
		static SystemConfiguration.NetworkReachability adHocWiFiNetworkReachability;
		static SystemConfiguration.NetworkReachability defaultRouteReachability;
		static SystemConfiguration.NetworkReachability remoteHostReachability;
		static SystemConfiguration.NetworkReachability.Notification ReachStatusChangedNotification;
		static SystemConfiguration.NetworkReachability.Notification reachabilityChangedNotification;
		static SystemConfiguration.NetworkReachability.Notification reachabilityChangedWiFiNotification;

		/// <summary>
		/// Handlers are static and stay attached until they are removed.
		/// </summary>
		public static event EventHandler ReachabilityChanged;

		static void OnChange (SystemConfiguration.NetworkReachabilityFlags flags)
		{
		}

		/// <summary>
		/// The host to check for remote reachability. It is null until a caller sets it.
		/// </summary>
		public static string HostName = null;
	}
}
