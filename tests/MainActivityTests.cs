/*
 * Drives MainActivity on the stub phone: the constructor resets Device, a test sets the phone's
 * state, starts the activity, then taps buttons, selects menu items, presses dialog buttons and
 * sends locations through Device.Locations. It checks the resulting view texts, dialogs, started
 * intents, toasts, clipboard and saved file. GetGpsFix taps Get Location before sending the
 * location, since locations sent with no request pending leave the screen unchanged. Details
 * builds the expected text for that GPS location, reading the measured time from the screen
 * because it depends on the clock.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Widget;
using GPS_Coordintaes;
using Xunit;

// The phone is one static Device, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MainActivityTests
{
    /// <summary>
    /// In screen order; Take(4) picks provider, latitude, longitude and accuracy.
    /// </summary>
    private static readonly int[] ValueIds = { Resource.Id.tvProvider, Resource.Id.tvLatitude, Resource.Id.tvLongitude, Resource.Id.tvAccuracy, Resource.Id.tvMeasuredAt, Resource.Id.tvAddress };
    /// <summary>
    /// The address the geocoder must give for the point GetGpsFix sends.
    /// </summary>
    private const string Address = "Sayyaji Rao Road, Mysuru, Karnataka 570001, India.";
    private MainActivity _app;

    public MainActivityTests()
    {
        // xUnit makes a new instance for each test, so each one starts from a fresh phone.
        Device.Reset();
    }

    private void Start()
    {
        _app = new MainActivity();
        _app.Launch();
    }

    /// <summary>
    /// FindViewById gives null for an unknown id or a view of another type, so the test then fails
    /// with a NullReferenceException.
    /// </summary>
    private string Text(int id) => _app.FindViewById<TextView>(id).Text;

    private void Tap(int id) => _app.FindViewById<Button>(id).PerformClick();

    private void Select(int itemId) => _app.OnOptionsItemSelected(_app.Menu.Items.Single(i => i.ItemId == itemId));

    private void GetGpsFix()
    {
        Tap(Resource.Id.btnGetLocation);
        Device.Locations.Fix("gps", 12.3456789, 76.5432101, 4.5f);
    }

    /// <summary>
    /// Worked example: 12.3456789 is shown with five decimals as 12.34568, and accuracy 4.5 as
    /// "4.5meter".
    /// </summary>
    private string Details() => "Provider: GPS\nLatitude: 12.34568\nLongitude: 76.54321\nAccuracy: 4.5meter\nMeasured at: "
        + Text(Resource.Id.tvMeasuredAt) + "\nAddress: " + Address;

    [Fact]
    public void StartShowsEveryValueAsPlaceholder()
    {
        Start();
        Assert.All(ValueIds, id => Assert.Equal("-", Text(id)));
        Assert.Empty(Device.Dialogs);
    }

    [Fact]
    public void StartWarnsWithoutGpsAndOffersSettingsWithLocationOff()
    {
        Device.HasGps = false;
        Device.Providers.Clear();
        Start();
        // Dialogs are listed bottom to top, so the location prompt is on top and receives the
        // "Yes".
        Assert.Equal(new[] { "This phone does not support GPS.", "Enable Location?" }, Device.Dialogs.Select(d => d.Message));
        Device.Dialogs.Last().Press("Yes");
        Assert.Equal("android.settings.LOCATION_SOURCE_SETTINGS", Device.Started.Single().Action);
    }

    [Fact]
    public void GetLocationShowsOneGpsFix()
    {
        Start();
        Tap(Resource.Id.btnGetLocation);
        Assert.IsType<ProgressDialog>(Device.Dialogs.Single());
        // The minute is read before and after the location, so the test holds if the clock turns
        // over in between.
        string before = DateTime.Now.ToString("HH:mm");
        Device.Locations.Fix("gps", 12.3456789, 76.5432101, 4.5f);
        Assert.Equal(new[] { "GPS", "12.34568", "76.54321", "4.5meter" }, ValueIds.Take(4).Select(Text));
        Assert.Contains(Text(Resource.Id.tvMeasuredAt), new[] { before, DateTime.Now.ToString("HH:mm") });
        Assert.Equal(Address, Text(Resource.Id.tvAddress));
        Assert.Empty(Device.Dialogs);
        // A second location after the first changes nothing: one tap gives one reading.
        Device.Locations.Fix("gps", 1, 1);
        Assert.Equal("12.34568", Text(Resource.Id.tvLatitude));
    }

    [Fact]
    public void GetLocationAsksNetworkWhenGpsIsOff()
    {
        Device.Providers.Remove("gps");
        Start();
        Tap(Resource.Id.btnGetLocation);
        // With GPS off, a GPS location is ignored and only the network answer counts; with no
        // accuracy given, accuracy stays "-".
        Device.Locations.Fix("gps", 1, 1);
        Assert.Equal("-", Text(Resource.Id.tvProvider));
        Device.Locations.Fix("network", 0.5, 0.5);
        Assert.Equal(new[] { "Network", "0.50000", "0.50000", "-" }, ValueIds.Take(4).Select(Text));
        Assert.Equal("-", Text(Resource.Id.tvAddress));
    }

    [Fact]
    public void GetLocationWithLocationOffOffersSettingsAndAsksNothing()
    {
        Start();
        Device.Providers.Clear();
        Tap(Resource.Id.btnGetLocation);
        Assert.Equal("Enable Location?", Device.Dialogs.Single().Message);
        Device.Locations.Fix("network", 1, 1);
        Assert.Equal("-", Text(Resource.Id.tvLatitude));
    }

    [Fact]
    public void SpinnerClosesOnBackWhichCancelsTheRequestOrWhenTheProviderTurnsOff()
    {
        Start();
        Tap(Resource.Id.btnGetLocation);
        // Back cancels the request, so the later location leaves latitude at "-".
        Device.Dialogs.Single().Back();
        Device.Locations.Fix("gps", 1, 1);
        Assert.Equal("-", Text(Resource.Id.tvLatitude));
        Tap(Resource.Id.btnGetLocation);
        Device.Locations.Turn("gps", false);
        Assert.Empty(Device.Dialogs);
    }

    [Fact]
    public void GoToMapOpensTheFixOnlyOnceThereIsOne()
    {
        Start();
        Tap(Resource.Id.btnGoToMap);
        Assert.Empty(Device.Started);
        // German formatting writes 12,34568, so the expected URI with dots shows the coordinates
        // are formatted independent of culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        GetGpsFix();
        Tap(Resource.Id.btnGoToMap);
        Intent intent = Device.Started.Single();
        Assert.Equal(Intent.ActionView, intent.Action);
        Assert.Equal("geo:0,0?q=12.34568,76.54321(12.34568,76.54321)", intent.Data.ToString());
    }

    [Fact]
    public void GoToMapWithoutGoogleMapsOffersTheStore()
    {
        Device.Installed.Remove("com.google.android.apps.maps");
        Start();
        GetGpsFix();
        Tap(Resource.Id.btnGoToMap);
        Device.Dialogs.Single().Press("Yes");
        Assert.Equal("https://play.google.com/store/apps/details?id=com.google.android.apps.maps", Device.Started.Single().Data.ToString());
    }

    [Fact]
    public void MenuOffersWhatsAppOnlyWhenInstalled()
    {
        Start();
        // Item 5 appears only while WhatsApp is installed; each Start builds a new activity and
        // menu.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, _app.Menu.Items.Select(i => i.ItemId));
        Device.Installed.Remove("com.whatsapp");
        Start();
        Assert.Equal(new[] { 1, 2, 3, 4 }, _app.Menu.Items.Select(i => i.ItemId));
    }

    [Fact]
    public void CopyPutsDetailsOrLatLongOnTheClipboard()
    {
        Start();
        GetGpsFix();
        Select(1);
        Assert.Equal(Details(), Device.Clipboard.Text);
        Select(2);
        Assert.Equal("12.34568,76.54321", Device.Clipboard.Text);
        // Each copy shows one toast.
        Assert.Equal(2, Device.Toasts.Count);
    }

    [Fact]
    public void SaveAppendsDetailsAndSaysWhenItFails()
    {
        // A fresh folder name per run, so no earlier file adds to the appended text.
        Device.Storage += Guid.NewGuid();
        Start();
        GetGpsFix();
        Select(3);
        Select(3);
        // Two saves append the details twice, each followed by a blank line.
        Assert.Equal(Details() + "\n\n" + Details() + "\n\n", File.ReadAllText(Path.Combine(Device.Storage, "GPS_Coordinates.txt")));
        Directory.Delete(Device.Storage, true);
        // A file now stands where the folder was, so the save fails and a toast reports it.
        File.WriteAllText(Device.Storage, "");
        Select(3);
        File.Delete(Device.Storage);
        Assert.Equal("Could not save to file.", Device.Toasts.Last());
    }

    [Fact]
    public void ShareSendsDetailsThroughAChooserOrToWhatsApp()
    {
        Start();
        GetGpsFix();
        Select(4);
        Select(5);
        // The chooser wraps the plain send intent; the WhatsApp intent is started directly.
        Intent chooser = Device.Started[0], send = (Intent)chooser.Extras[Intent.ExtraIntent], whatsApp = Device.Started[1];
        Assert.Equal(Intent.ActionChooser, chooser.Action);
        Assert.All(new[] { send, whatsApp }, i => Assert.Equal((Intent.ActionSend, "text/plain", Details()), (i.Action, i.Type, i.Extras[Intent.ExtraText])));
        Assert.Equal("com.whatsapp", whatsApp.Package);
    }
}
