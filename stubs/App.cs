// Stand-in for Android's activities, dialogs, intents, packages and storage: just the members the
// app calls, acting on the phone of Device.cs. Not Android code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        private static readonly XNamespace AndroidXml = "http://schemas.android.com/apk/res/android";

        // The stand-in's own: the layout's views in order, and the options menu
        public List<TextView> Views = new List<TextView>();
        public Menu Menu;

        // What Android does to start the activity
        public void Launch()
        {
            OnCreate(null);
            Menu = new Menu(this);
            OnCreateOptionsMenu(Menu);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public void SetContentView(int layoutResID)
        {
            string layout = Device.ResourceName(this, "Layout", layoutResID);
            foreach (XElement element in Device.ReadResource("layout/" + layout + ".axml").DescendantsAndSelf())
            {
                string id = (string)element.Attribute(AndroidXml + "id");
                if (id != null)
                {
                    TextView view = element.Name.LocalName == "Button" ? new Button() : new TextView();
                    view.Name = id.Substring(id.IndexOf('/') + 1);
                    view.Id = Device.ResourceId(this, "Id", view.Name);
                    view.Text = Device.Text((string)element.Attribute(AndroidXml + "text"));
                    Views.Add(view);
                }
            }
        }

        public T FindViewById<T>(int id) where T : View => Views.FirstOrDefault(v => v.Id == id) as T;
    }

    public class Dialog
    {
        public string Title, Message;
        public Dictionary<string, EventHandler> Buttons = new Dictionary<string, EventHandler>();
        public bool Cancelable = true;
        public event EventHandler CancelEvent;

        public bool IsShowing => Device.Dialogs.Contains(this);

        public void SetMessage(string message) => Message = message;

        public void SetCancelable(bool flag) => Cancelable = flag;

        public void Show()
        {
            if (!IsShowing)
            {
                Device.Dialogs.Add(this);
            }
        }

        public void Dismiss() => Device.Dialogs.Remove(this);

        // The stand-in's own: a button of the dialog pressed
        public void Press(string text)
        {
            EventHandler handler = Buttons[text];
            Dismiss();
            handler(this, EventArgs.Empty);
        }

        // The stand-in's own: "back" pressed
        public void Back()
        {
            if (Cancelable)
            {
                Dismiss();
                CancelEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        public override string ToString() => "dialog: " + Title + " | " + Message + string.Concat(Buttons.Keys.Select(b => " [" + b + "]"));
    }

    public class AlertDialog : Dialog
    {
        public class Builder
        {
            private AlertDialog _dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                _dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler handler)
            {
                _dialog.Buttons[text] = handler;
                return this;
            }

            /// <summary>
            /// In this stub the negative button goes into the same dictionary as the positive,
            /// keyed by its text, so equal texts overwrite each other; Android keeps them as
            /// separate buttons.
            /// </summary>
            public Builder SetNegativeButton(string text, EventHandler handler) => SetPositiveButton(text, handler);

            public AlertDialog Create() => _dialog;
        }
    }

    public enum ProgressDialogStyle
    {
        Spinner
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context)
        {
        }

        public bool Indeterminate { get; set; }

        /// <summary>
        /// The style is ignored here, unlike Android, which draws the dialog's progress by it.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style)
        {
        }
    }
}

namespace Android.Content
{
    public abstract class Context
    {
        public const string LocationService = "location";
        public const string ClipboardService = "clipboard";

        public PackageManager PackageManager { get; } = new PackageManager();

        /// <summary>
        /// Only the location and clipboard services exist here; any other name gives null, while
        /// Android also serves its other system services.
        /// </summary>
        public object GetSystemService(string name) => name == LocationService ? Device.Locations : name == ClipboardService ? Device.Clipboard : null;

        public void StartActivity(Intent intent) => Device.Started.Add(intent);
    }

    public class ClipboardManager
    {
        public string Text { get; set; }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        public string Action, Type, Package;
        public Android.Net.Uri Data;
        public Dictionary<string, object> Extras = new Dictionary<string, object>();

        public Intent(string action, Android.Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            // The title is dropped in this stub, unlike Android, which puts it into the chooser as
            // its title extra.
            Intent chooser = new Intent(ActionChooser);
            chooser.Extras[ExtraIntent] = target;
            return chooser;
        }

        public override string ToString() => string.Join(" ", new object[] { Action, Data, Type, Package }.Where(x => x != null))
            + string.Concat(Extras.Select(e => " " + e.Key + "=[" + e.Value + "]"));
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }

    public class ApplicationInfo
    {
    }

    public class PackageManager
    {
        public const string FeatureLocationGps = "android.hardware.location.gps";

        /// <summary>
        /// Only the GPS feature can be reported here; any other feature gives false, whereas
        /// Android reports what the hardware has.
        /// </summary>
        public bool HasSystemFeature(string name) => name == FeatureLocationGps && Device.HasGps;

        public ApplicationInfo GetApplicationInfo(string packageName, int flags)
        {
            return Device.Installed.Contains(packageName) ? new ApplicationInfo() : throw new NameNotFoundException(packageName);
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Environment
    {
        // The folder of Device.Storage, there as on a phone unless a file stands in its place
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                if (!System.IO.File.Exists(Device.Storage))
                {
                    Directory.CreateDirectory(Device.Storage);
                }
                return new Java.IO.File(Device.Storage);
            }
        }
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path)
        {
            AbsolutePath = path;
        }

        public string AbsolutePath { get; }
    }
}

namespace Android.Net
{
    public class Uri
    {
        private string _text;

        public static Uri Parse(string uriString) => new Uri { _text = uriString };

        public override string ToString() => _text;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}
