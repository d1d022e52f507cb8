// Stand-in for the phone: its state and controls, set by the example and the tests, and the
// resource loading that Android does for the app. Not Android code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Locations;

namespace Android
{
    public static class Device
    {
        public static bool HasGps;
        public static HashSet<string> Providers, Installed;
        // The folder that stands for the external storage
        public static string Storage;
        public static ClipboardManager Clipboard;
        public static LocationManager Locations;
        public static List<Intent> Started;
        // The dialogs on screen: the last one is on top
        public static List<Dialog> Dialogs;
        public static List<string> Toasts;

        static Device()
        {
            Reset();
        }

        public static void Reset()
        {
            HasGps = true;
            Providers = new HashSet<string> { LocationManager.GpsProvider, LocationManager.NetworkProvider };
            Installed = new HashSet<string> { "com.google.android.apps.maps", "com.whatsapp" };
            Storage = Path.GetFullPath("sdcard");
            Clipboard = new ClipboardManager();
            Locations = new LocationManager();
            Started = new List<Intent>();
            Dialogs = new List<Dialog>();
            Toasts = new List<string>();
        }

        // The app's Resource.<kind> class, e.g. Resource.Layout
        private static Type ResourceClass(object app, string kind) =>
            app.GetType().Assembly.GetTypes().First(t => t.Name == kind && t.DeclaringType?.Name == "Resource");

        internal static string ResourceName(object app, string kind, int id) =>
            ResourceClass(app, kind).GetFields().First(f => (int)f.GetValue(null) == id).Name;

        internal static int ResourceId(object app, string kind, string name) => (int)ResourceClass(app, kind).GetField(name).GetValue(null);

        internal static XElement ReadResource(string path) => XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", path));

        internal static string StringResource(string name) =>
            ReadResource("values/Strings.xml").Elements("string").First(e => (string)e.Attribute("name") == name).Value;

        // A view's text, with @string/name looked up
        internal static string Text(string text) => text != null && text.StartsWith("@string/") ? StringResource(text.Substring(8)) : text;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
