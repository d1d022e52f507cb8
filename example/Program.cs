// The host's part: a console phone that launches MainActivity and reads typed commands, one a
// line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using Android;
using GPS_Coordintaes;

// Stays null until the "start" command, so commands that use the activity before then throw, and
// the catch below reports that the app is not started.
MainActivity activity = null;
// The clipboard text last printed, so a clipboard line appears only after a command changes it.
string clipboard = null;
string line;
while ((line = Console.ReadLine()) != null)
{
    // Empty entries are dropped, so repeated spaces don't count; the argument rejoins the
    // remaining words with single spaces, so "install com.example.app" gives "com.example.app".
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    string argument = string.Join(" ", words.Skip(1));
    try
    {
        switch (words[0])
        {
            case "nogps": Device.HasGps = false; break;
            case "install": Device.Installed.Add(argument); break;
            case "uninstall": Device.Installed.Remove(argument); break;
            case "start": activity = new MainActivity(); activity.Launch(); break;
            case "tap": activity.Views.First(v => v.Name == argument).PerformClick(); break;
            // A bare "menu" lists the items; "menu 3" parses 3 and selects the first item with
            // that id, and an id with no item throws from First and is reported below.
            case "menu" when words.Length == 1:
                activity.Menu.Items.ForEach(item => Console.WriteLine("menu " + item.ItemId + ": " + item.Title));
                break;
            case "menu": activity.OnOptionsItemSelected(activity.Menu.Items.First(item => item.ItemId == int.Parse(argument))); break;
            case "press": Device.Dialogs.Last().Press(argument); break;
            case "back": Device.Dialogs.Last().Back(); break;
            case "fix":
                // "fix gps 12.3 76.5 4" passes accuracy 4, and without a fifth word the accuracy
                // is null; the invariant culture makes "12.3" parse the same under any locale.
                float? accuracy = words.Length > 4 ? float.Parse(words[4], CultureInfo.InvariantCulture) : null;
                Device.Locations.Fix(words[1], double.Parse(words[2], CultureInfo.InvariantCulture), double.Parse(words[3], CultureInfo.InvariantCulture), accuracy);
                break;
            // Any word other than "on" turns the provider off.
            case "provider": Device.Locations.Turn(words[1], words[2] == "on"); break;
            // continue skips the screen printout below for an unknown command.
            default: Console.WriteLine("unknown command: " + line); continue;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("cannot do that: " + (activity == null ? "the app is not started" : e.Message));
    }

    // The printout runs after every command, even a failed one; toasts and started intents are
    // then cleared, so each is printed once.
    activity?.Views.ForEach(view => Console.WriteLine(view.Name + ": " + view.Text));
    Device.Dialogs.ForEach(dialog => Console.WriteLine(dialog));
    Device.Toasts.ForEach(toast => Console.WriteLine("toast: " + toast));
    Device.Started.ForEach(intent => Console.WriteLine("started: " + intent));
    Device.Toasts.Clear();
    Device.Started.Clear();
    if (Device.Clipboard.Text != clipboard)
    {
        clipboard = Device.Clipboard.Text;
        Console.WriteLine("clipboard: " + clipboard);
    }
    Console.WriteLine();
}
