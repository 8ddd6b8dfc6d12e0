// The device run from a terminal: starts the Renvefen app as Android does, prints the screen, then runs the user's
// commands read from standard input (see Stubs.Screen.Command) and prints the screen after each, until end of input.
// The app's private files (Environment.SpecialFolder.Personal, here $HOME/Documents) are kept in --data DIR, else
// $VALTAREN_PHONE_DATA, else $XDG_DATA_HOME/valtaren-phone (~/.local/share/valtaren-phone), across runs.
using System;
using System.IO;
using Stubs;

var data = args.Length == 2 && args[0] == "--data" ? args[1]
    : Environment.GetEnvironmentVariable("VALTAREN_PHONE_DATA")
    ?? Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share"), "valtaren-phone");
Directory.CreateDirectory(Path.Combine(data, "Documents"));
Environment.SetEnvironmentVariable("HOME", Path.GetFullPath(data));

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
}
