/*
 * A single screen that takes one location fix on demand, shows it, and lets the user copy, save or
 * share it or open it on a map. A button press picks an enabled provider, shows a cancelable
 * spinner and registers this activity as the listener. The first OnLocationChanged callback fills
 * the value fields, then removes the listener and closes the spinner, so each press yields one
 * fix. The menu handlers and the map button read back the text already in the fields rather than a
 * stored Location, so they reflect whatever the last callback displayed.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Widget;
using Android.Views;
using System.Globalization;
using Android.Net;
using System.Text;
using System.IO;
using Android.Provider;

namespace GPS_Coordintaes
{
    [Activity(Label = "GPS Coordinates", MainLauncher = true, ScreenOrientation=ScreenOrientation.Portrait)]
    public class MainActivity : Activity, ILocationListener
    {
        // Define constant for View and menu
        private const string APP_NAME = "GPS Coordinates";
        /// <summary>
        /// Placeholder for fields with no value; btnGoToMap_Click compares the latitude text
        /// against it to decide whether a fix has been shown.
        /// </summary>
        private const string DEFAULT_TEXT = "-";

        /// <summary>
        /// Menu item ids, passed to menu.Add and matched in the OnOptionsItemSelected switch, so
        /// each must be distinct.
        /// </summary>
        private const int OPT_COPY_DETAILS = 1;
        private const int OPT_COPY_LATLONG = 2;
        private const int OPT_SAVE = 3;
        private const int OPT_SHARE = 4;
        private const int OPT_SHARE_WHATSAPP = 5;

        private const string GOOGLE_MAP_PACKAGE_NAME = "com.google.android.apps.maps";
        private const string WHATSAPP_PACKAGE_NAME = "com.whatsapp";

        /// <summary>
        /// Set in OnCreate and then shared by the button handler, the dialog cancel handler and the
        /// listener callbacks, so OnCreate must run before any of them.
        /// </summary>
        private LocationManager _locationManager;
        /// <summary>
        /// Shown when updates are requested and hidden by OnLocationChanged or OnProviderDisabled;
        /// cancelling it by the user unregisters the listener.
        /// </summary>
        private ProgressDialog _progressDialog;

        // Declare all TextView
        private TextView tvProvider, tvProviderLabel;
        private TextView tvLat, tvLatLabel;
        private TextView tvLong, tvLongLabel;
        private TextView tvAccuracy, tvAccuracyLabel;
        private TextView tvTime, tvTimeLabel;
        private TextView tvAddress, tvAddressLabel;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.Main);

            // Find all Views
            tvProvider = FindViewById<TextView>(Resource.Id.tvProvider);
            tvProviderLabel = FindViewById<TextView>(Resource.Id.tvProviderLabel);
            tvLat = FindViewById<TextView>(Resource.Id.tvLatitude);
            tvLatLabel = FindViewById<TextView>(Resource.Id.tvLatitudeLabel);
            tvLong = FindViewById<TextView>(Resource.Id.tvLongitude);
            tvLongLabel = FindViewById<TextView>(Resource.Id.tvLongitudeLabel);
            tvAccuracy = FindViewById<TextView>(Resource.Id.tvAccuracy);
            tvAccuracyLabel = FindViewById<TextView>(Resource.Id.tvAccuracyLabel);
            tvTime = FindViewById<TextView>(Resource.Id.tvMeasuredAt);
            tvTimeLabel = FindViewById<TextView>(Resource.Id.tvMeasuredAtLabel);
            tvAddress = FindViewById<TextView>(Resource.Id.tvAddress);
            tvAddressLabel = FindViewById<TextView>(Resource.Id.tvAddressLabel);

            _progressDialog = new ProgressDialog(this);
            _progressDialog.Indeterminate = true;
            _progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            _progressDialog.SetMessage("Retreiving location. Please wait...");
            _progressDialog.SetCancelable(true);
            // Without this handler, cancelling would hide the spinner but leave the location
            // request active.
            _progressDialog.CancelEvent += _progressDialog_CancelEvent;

            // Only warns; setup continues, so the network provider can still be used on a device
            // without GPS.
            if (!PackageManager.HasSystemFeature(PackageManager.FeatureLocationGps))
            {
                var alert = new AlertDialog.Builder(this)
                    .SetTitle(APP_NAME)
                    .SetMessage("This phone does not support GPS.")
                    .SetPositiveButton("OK", (sender, e) => { return; })
                    .Create();
                alert.Show();
            }

            //Is Location enabled?
            _locationManager = (LocationManager)GetSystemService(Context.LocationService);
            // Prompts only when both the GPS and network providers are off; otherwise it does
            // nothing.
            EnableLocation();

            // Register the event handler for click event
            Button btnGetLocation = FindViewById<Button>(Resource.Id.btnGetLocation);
            btnGetLocation.Click += btnGetLocation_Click;

            Button btnGoToMap = FindViewById<Button>(Resource.Id.btnGoToMap);
            btnGoToMap.Click += btnGoToMap_Click;
        }

        void _progressDialog_CancelEvent(object sender, EventArgs e)
        {
            // Unregisters this activity so no late fix overwrites the fields after the user gave
            // up.
            _locationManager.RemoveUpdates(this);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            menu.Add(0, OPT_COPY_DETAILS, 1, Resource.String.CopyDetails);
            menu.Add(0, OPT_COPY_LATLONG, 2, Resource.String.CopyLatLng);
            menu.Add(0, OPT_SAVE, 3, Resource.String.SaveToFile);
            menu.Add(0, OPT_SHARE, 4, Resource.String.ShareLocation);
            // The share-to-app entry appears only if that package was installed when the menu was
            // built.
            if (IsAppInstalled(this, WHATSAPP_PACKAGE_NAME))
            {
                menu.Add(0, OPT_SHARE_WHATSAPP, 5, Resource.String.ShareLocationWhatsApp);
            }
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // One line for each row as shown, so before a fix the rows carry DEFAULT_TEXT.
            TextView[] labels = { tvProviderLabel, tvLatLabel, tvLongLabel, tvAccuracyLabel, tvTimeLabel, tvAddressLabel };
            TextView[] values = { tvProvider, tvLat, tvLong, tvAccuracy, tvTime, tvAddress };
            // Six rows joined by newlines give five line breaks, with no trailing newline.
            string details = String.Join("\n", labels.Select((label, i) => label.Text + " " + values[i].Text));

            switch (item.ItemId)
            {
                case OPT_COPY_DETAILS:
                    ((ClipboardManager)GetSystemService(Context.ClipboardService)).Text = details;
                    Toast.MakeText(this, "Details copied to clipboard.", ToastLength.Short).Show();
                    return true;
                case OPT_COPY_LATLONG:
                    ((ClipboardManager)GetSystemService(Context.ClipboardService)).Text = tvLat.Text + "," + tvLong.Text;
                    Toast.MakeText(this, "Latitude and longitude copied to clipboard.", ToastLength.Short).Show();
                    return true;
                case OPT_SAVE:
                    try
                    {
                        string path = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "GPS_Coordinates.txt");
                        // AppendAllText creates the file if it is missing, and each save adds one
                        // block; the extra blank line separates blocks. Any failure, such as
                        // unavailable storage, falls to the catch and only shows a toast.
                        File.AppendAllText(path, details + "\n\n");
                        Toast.MakeText(this, "Saved to " + path, ToastLength.Long).Show();
                    }
                    catch
                    {
                        Toast.MakeText(this, "Could not save to file.", ToastLength.Long).Show();
                    }
                    return true;
                case OPT_SHARE:
                case OPT_SHARE_WHATSAPP:
                    Intent shareIntent = new Intent(Intent.ActionSend);
                    shareIntent.SetType("text/plain");
                    shareIntent.PutExtra(Intent.ExtraText, details);
                    // Setting the package sends the intent straight to that app with no chooser;
                    // the plain share option lets the user pick a target.
                    if (item.ItemId == OPT_SHARE_WHATSAPP)
                    {
                        shareIntent.SetPackage(WHATSAPP_PACKAGE_NAME);
                        StartActivity(shareIntent);
                    }
                    else
                    {
                        StartActivity(Intent.CreateChooser(shareIntent, "Share location"));
                    }
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        void btnGoToMap_Click(object sender, EventArgs e)
        {
            if (IsAppInstalled(this, GOOGLE_MAP_PACKAGE_NAME))
            {
                // Before any fix the latitude still shows DEFAULT_TEXT, so the click does nothing
                // and shows no message.
                if (tvLat.Text != DEFAULT_TEXT)
                {
                    try
                    {
                        // With latitude 12.34568 and longitude 98.76543 this gives
                        // geo:0,0?q=12.34568,98.76543(12.34568,98.76543), which places a pin
                        // labelled with the same coordinates. The fields use invariant formatting,
                        // so the separator is always a point.
                        string uri = String.Format("geo:0,0?q={0},{1}({0},{1})", tvLat.Text, tvLong.Text);
                        Android.Net.Uri geoUri = Android.Net.Uri.Parse(uri);
                        Intent mapIntent = new Intent(Intent.ActionView, geoUri);
                        StartActivity(mapIntent);
                    }
                    catch
                    {
                        Toast.MakeText(this, "Error loading Google Maps.", ToastLength.Long).Show();
                    }
                }

            }
            else
            {
                var alert = new AlertDialog.Builder(this)
                    .SetTitle(APP_NAME)
                    .SetMessage("This option requires Google Maps.\n\nDo you want to install it?")
                    .SetPositiveButton("Yes", (sender_, e_) =>
                        {
                            // Opens the store listing for the maps package; the user must press
                            // the button again after installing.
                            Android.Net.Uri uri = Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + GOOGLE_MAP_PACKAGE_NAME);
                            StartActivity(new Intent(Intent.ActionView, uri));
                        })
                    .SetNegativeButton("No", (sender_, e_) => { })
                    .Create();
                alert.Show();
            }
        }

        void btnGetLocation_Click(object sender, EventArgs e)
        {
            String bestProvider = "";
            // GPS is preferred; the network provider is used only when GPS is off.
            if (_locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                bestProvider = LocationManager.GpsProvider;
            }
            else if (_locationManager.IsProviderEnabled(LocationManager.NetworkProvider))
            {
                bestProvider = LocationManager.NetworkProvider;
            }
            else
            {
                // With neither provider enabled, this offers the settings screen and returns
                // before the spinner is shown or any request is made.
                EnableLocation();
                return;
            }

            _progressDialog.Show();
            // A minimum time of 0 and a minimum distance of 0 ask for updates as soon as possible;
            // OnLocationChanged unregisters after the first one.
            _locationManager.RequestLocationUpdates(bestProvider, 0, 0, this);
        }

        private void EnableLocation()
        {
            if (!_locationManager.IsProviderEnabled(LocationManager.GpsProvider) && !_locationManager.IsProviderEnabled(LocationManager.NetworkProvider))
            {
                var alert = new AlertDialog.Builder(this)
                .SetTitle(APP_NAME)
                .SetMessage("Enable Location?")
                .SetPositiveButton("Yes", (sender_, e_) =>
                    {
                        // Opens the system location settings without waiting for a result, so the
                        // user has to press the button again afterwards.
                        StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
                    })
                .SetNegativeButton("No", (sender_, e_) => { })
                .Create();
                alert.Show();
            }
        }


        public void OnLocationChanged(Location location)
        {
            if (location != null)
            {
                string currentProvider = "";
                // Shows the provider as "GPS" for gps and title-cases others, so network becomes
                // "Network".
                if (location.Provider == LocationManager.GpsProvider)
                {
                    currentProvider = location.Provider.ToUpper();
                }
                else
                {
                    currentProvider = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(location.Provider);
                }
                tvProvider.Text = currentProvider;
                // Five decimal places with a point in every locale, as the geo URI needs, e.g.
                // 12.345678 is shown as 12.34568.
                tvLat.Text = location.Latitude.ToString("0.00000", CultureInfo.InvariantCulture);
                tvLong.Text = location.Longitude.ToString("0.00000", CultureInfo.InvariantCulture);
                // Location.Time is milliseconds since the Unix epoch in UTC; integer division
                // drops the milliseconds, so 1500 ms becomes 1 s. The value is then converted to
                // local time and shown as 24-hour HH:mm.
                var time_s = location.Time / 1000;
                var thisDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(time_s);
                thisDate = thisDate.ToLocalTime();
                tvTime.Text = thisDate.ToString("HH:mm");

                if (location.HasAccuracy)
                {
                    // Accuracy is in meters, and the float is joined to the unit text with its
                    // default formatting.
                    tvAccuracy.Text = location.Accuracy + "meter";
                }
                else
                {
                    tvAccuracy.Text = DEFAULT_TEXT;
                }

                string address;
                if (GetAddressFromLocation(location, out address))
                {
                    tvAddress.Text = address;
                }
                else
                {
                    tvAddress.Text = DEFAULT_TEXT;
                }
            }
            else
            {
                tvProvider.Text = DEFAULT_TEXT;
                tvLat.Text = DEFAULT_TEXT;
                tvLong.Text = DEFAULT_TEXT;
                tvTime.Text = DEFAULT_TEXT;
                tvAccuracy.Text = DEFAULT_TEXT;
                tvAddress.Text = DEFAULT_TEXT;
            }

            // Runs for null as well as real fixes, so each request ends after its first callback.
            _locationManager.RemoveUpdates(this); //turn of gps so battery not consumed.

            if (_progressDialog.IsShowing)
            {
                _progressDialog.Dismiss();
            }
        }

        /// <summary>
        /// Returns true with the lines of the first geocoder result joined by ", ". For example,
        /// lines "1 Main St" and "Springfield" build "1 Main St, Springfield, ", which is trimmed
        /// and given a final period to become "1 Main St, Springfield.". Any exception, including
        /// an empty result list making addressList[0] throw, returns false with address left as "".
        /// </summary>
        private bool GetAddressFromLocation(Location location, out string address)
        {
            address = "";
            try
            {
                Geocoder geocoder = new Geocoder(this);
                var addressList = geocoder.GetFromLocation(location.Latitude, location.Longitude, 1).ToList();
                StringBuilder fullAddress = new StringBuilder();
                // MaxAddressLineIndex is the last valid index, hence the inclusive bound; a value
                // of -1 skips the loop and yields ".".
                for (int i = 0; i <= addressList[0].MaxAddressLineIndex; i++)
                {
                    fullAddress.Append(addressList[0].GetAddressLine(i) + ", ");
                }
                address = fullAddress.ToString().Trim(new char[] { ',', ' ' }) + ".";
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Required by ILocationListener; a provider being enabled needs no action.
        /// </summary>
        public void OnProviderEnabled(string provider)
        {
        }

        public void OnProviderDisabled(string provider)
        {
            // Only hides the spinner; it leaves the displayed values as they are.
            if (_progressDialog.IsShowing)
            {
                _progressDialog.Dismiss();
            }
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

        /// <summary>
        /// GetApplicationInfo throws when the package is absent, and any exception here counts as
        /// not installed. Both the menu and the map button depend on this check.
        /// </summary>
        private Boolean IsAppInstalled(Context context, string packageName)
        {
            try
            {
                context.PackageManager.GetApplicationInfo(packageName, 0);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
