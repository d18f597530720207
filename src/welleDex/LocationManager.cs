/*
 * Gets one location fix and shares it: the latest position goes into the static latitude and
 * longitude, the instance's CurrentLocation and Settings.Location. StartLocationUpdate starts the
 * platform updates, and the first delivered update makes UpdateLocation store the fix and stop
 * them.
 */
using UIKit;
using CoreLocation;
using System;

namespace welleDex
{
    public class LocationManager
    {
        public LocationManager()
        {
        }

        /// <summary>
        /// The shared instance comes with its CLLocationManager already set, so StartLocationUpdate
        /// can use locMan at once.
        /// </summary>
        public static LocationManager Instance { get; } = new LocationManager { locMan = new CLLocationManager() };

        public CLLocation CurrentLocation { get; private set; }

        public static double latitude { get; set; }

        public static double longitude { get; set; }

        public CLLocationManager locMan { get; set; }

        public void StartLocationUpdate()
        {
            if (CLLocationManager.LocationServicesEnabled)
            {
                //set the desired accuracy, in meters
                locMan.DesiredAccuracy = 1;
                locMan.LocationsUpdated += delegate (object sender, CLLocationsUpdatedEventArgs e)
                {
                    // An update can carry several fixes; the last one in the array is the newest.
                    UpdateLocation(e.Locations[e.Locations.Length - 1]);
                };
                locMan.StartUpdatingLocation();
            }
        }

        public void UpdateLocation(CLLocation newLoc)
        {
            double latitude = newLoc.Coordinate.Latitude;
            double longitude = newLoc.Coordinate.Longitude;

            LocationManager.latitude = latitude;
            LocationManager.longitude = longitude;
            CurrentLocation = newLoc;
            // InvariantCulture keeps the decimal point a dot, so 48.5 and 9.25 give "48.5,9.25"
            // whatever the device language.
            vallera.Settings.Location = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", latitude, longitude);
            try
            {
                locMan.StopUpdatingLocation();
                locMan.UpdatedLocation += (object sender, CLLocationUpdatedEventArgs e) =>
                {

                    LocationManager.latitude = e.NewLocation.Coordinate.Latitude;
                    LocationManager.longitude = e.NewLocation.Coordinate.Longitude;

                };
            }
            catch (Exception e)
            {
                Console.WriteLine("Can't stop locationManager!!! - " + e.Message);
            }
        }
    }
}
