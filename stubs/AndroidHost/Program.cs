// The device run from a terminal: starts the Renvefen app as Android does, prints the screen, then runs the user's
// commands read from standard input (see Stubs.Screen.Command) and prints the screen after each, until end of input.
// The app's private files (Environment.SpecialFolder.Personal, here $HOME/Documents) are kept in --data DIR, else
// $VALTAREN_PHONE_DATA, else $XDG_DATA_HOME/valtaren-phone (~/.local/share/valtaren-phone), across runs, with the
// phone's own settings set by `set` (network, enrolled fingerprint) in its file phone-settings.
using System;
using System.IO;
using System.Linq;
using Stubs;

var data = args.Length == 2 && args[0] == "--data" ? args[1]
    : Environment.GetEnvironmentVariable("VALTAREN_PHONE_DATA")
    ?? Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share"), "valtaren-phone");
Directory.CreateDirectory(Path.Combine(data, "Documents"));
Environment.SetEnvironmentVariable("HOME", Path.GetFullPath(data));
var settings = Path.Combine(data, "phone-settings");
if (File.Exists(settings))
{
    var lines = File.ReadAllLines(settings);
    Phone.Online = !lines.Contains("online off");
    Phone.FingerprintAvailable = lines.Contains("fingerprint on");
}

Device.Launch(typeof(ValtaRen.Droid.Renvefen.MainApplication).Assembly);
var first = Screen.Text();
Console.Write(first);
Device.WaitIdle();
var screen = Screen.Text();
if (screen != first)
    Console.Write(screen);
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Console.Write(Screen.Command(line));
    if (line.TrimStart().StartsWith("set "))
        File.WriteAllLines(settings, new[] { "online " + (Phone.Online ? "on" : "off"), "fingerprint " + (Phone.FingerprintAvailable ? "on" : "off") });
}
