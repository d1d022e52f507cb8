// Stand-in for Android's location services and for the reverse-geocoding server, which answers from
// addresses.csv. Not Android code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.Locations
{
    public enum Availability
    {
        Available
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        // Milliseconds since the Unix epoch
        public long Time { get; set; }
        public bool HasAccuracy { get; set; }
        public float Accuracy { get; set; }
    }

    public class LocationManager
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        private List<KeyValuePair<string, ILocationListener>> _listeners = new List<KeyValuePair<string, ILocationListener>>();

        public bool IsProviderEnabled(string provider) => Device.Providers.Contains(provider);

        // A listener asks one provider at a time, as on Android
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            // minTime and minDistance are ignored here, while Android uses them to space out
            // updates.
            RemoveUpdates(listener);
            _listeners.Add(new KeyValuePair<string, ILocationListener>(provider, listener));
        }

        public void RemoveUpdates(ILocationListener listener) => _listeners.RemoveAll(l => l.Value == listener);

        private List<ILocationListener> ListenersOf(string provider) => _listeners.Where(l => l.Key == provider).Select(l => l.Value).ToList();

        // The stand-in's own: the device gets a fix now
        public void Fix(string provider, double latitude, double longitude, float? accuracy = null)
        {
            Location location = new Location(provider) { Latitude = latitude, Longitude = longitude, HasAccuracy = accuracy.HasValue, Accuracy = accuracy ?? 0,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            // Fixes reach a provider's listeners even while that provider is turned off, which
            // Android does not do.
            ListenersOf(provider).ForEach(l => l.OnLocationChanged(location));
        }

        // The stand-in's own: a provider turned on or off
        public void Turn(string provider, bool on)
        {
            if (on)
            {
                Device.Providers.Add(provider);
                ListenersOf(provider).ForEach(l => l.OnProviderEnabled(provider));
            }
            else
            {
                Device.Providers.Remove(provider);
                ListenersOf(provider).ForEach(l => l.OnProviderDisabled(provider));
            }
        }
    }

    public class Address
    {
        private string[] _lines;

        public Address(string[] lines)
        {
            _lines = lines;
        }

        public int MaxAddressLineIndex => _lines.Length - 1;

        public string GetAddressLine(int index) => _lines[index];
    }

    public class Geocoder
    {
        public Geocoder(Context context)
        {
        }

        // Rows: latitude,longitude,line 0;line 1;...
        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults)
        {
            return File.ReadLines(Path.Combine(AppContext.BaseDirectory, "addresses.csv"))
                .Select(row => row.Split(',', 3))
                .Select(f => (meters: Distance(latitude, longitude, double.Parse(f[0], CultureInfo.InvariantCulture), double.Parse(f[1], CultureInfo.InvariantCulture)), lines: f[2].Split(';')))
                .Where(a => a.meters <= 1000)
                .OrderBy(a => a.meters)
                .Take(maxResults)
                .Select(a => new Address(a.lines))
                .ToList();
        }

        // Great-circle distance in meters
        private static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double rad = Math.PI / 180;
            double h = Math.Pow(Math.Sin((lat2 - lat1) * rad / 2), 2) + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Pow(Math.Sin((lon2 - lon1) * rad / 2), 2);
            return 2 * 6371000 * Math.Asin(Math.Sqrt(h));
        }
    }
}
