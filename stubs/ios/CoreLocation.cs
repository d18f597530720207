// Stands in for CoreLocation: the GPS reports the position in the environment variable GPS ("lat,lon") on the main
// loop right after StartUpdatingLocation; without GPS no fix comes.
using System;
using System.Globalization;
using Foundation;

namespace CoreLocation
{
	public struct CLLocationCoordinate2D
	{
		public double Latitude, Longitude;
		public CLLocationCoordinate2D (double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
		public override string ToString () => Latitude.ToString (CultureInfo.InvariantCulture) + "," + Longitude.ToString (CultureInfo.InvariantCulture);
	}

	public class CLLocation : NSObject
	{
		public CLLocation (double latitude, double longitude) { Coordinate = new CLLocationCoordinate2D (latitude, longitude); }
		public CLLocationCoordinate2D Coordinate { get; }

		// The position in GPS, or null when it is unset or unreadable.
		internal static CLLocation FromGps ()
		{
			var p = (Environment.GetEnvironmentVariable ("GPS") ?? "").Split (',');
			if (p.Length == 2 && double.TryParse (p [0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
				&& double.TryParse (p [1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
				return new CLLocation (lat, lon);
			return null;
		}
	}

	public class CLLocationsUpdatedEventArgs : EventArgs
	{
		public CLLocationsUpdatedEventArgs (CLLocation [] locations) { Locations = locations; }
		public CLLocation [] Locations { get; }
	}

	public class CLLocationUpdatedEventArgs : EventArgs
	{
		public CLLocationUpdatedEventArgs (CLLocation newLocation) { NewLocation = newLocation; }
		public CLLocation NewLocation { get; }
	}

	public class CLLocationManager : NSObject
	{
		int run;

		/// <summary>
		/// Always true here, whereas iOS reports whether location services are switched on for the
		/// device.
		/// </summary>
		public static bool LocationServicesEnabled => true;
		public double DesiredAccuracy { get; set; }

		public event EventHandler<CLLocationsUpdatedEventArgs> LocationsUpdated;
		public event EventHandler<CLLocationUpdatedEventArgs> UpdatedLocation;

		/// <summary>
		/// Gives at most one fix per start, read from GPS when the posted work runs, and
		/// DesiredAccuracy has no effect; iOS keeps reporting fixes as the position changes.
		/// </summary>
		public void StartUpdatingLocation ()
		{
			int me = ++run;
			MainThread.Post (() => {
				var fix = CLLocation.FromGps ();
				if (me != run || fix == null) return;
				LocationsUpdated?.Invoke (this, new CLLocationsUpdatedEventArgs (new [] { fix }));
				UpdatedLocation?.Invoke (this, new CLLocationUpdatedEventArgs (fix));
			});
		}

		public void StopUpdatingLocation () => run++;
	}
}
