// Stand-in plumbing, not a library's API: what the phone's stand-ins (dialogs, popups, browser, dialer, mail...)
// show the user and wait for. The device (stubs/Android's Device, run by stubs/AndroidHost and by the tests)
// prints the open prompts and the phone's log, and answers the prompts for the user.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Stubs
{
    /// <summary>A question shown on the screen until the user answers it with one of its buttons.</summary>
    public class Prompt
    {
        readonly TaskCompletionSource<string> answer = new TaskCompletionSource<string>();

        public string Title { get; set; }
        public string Message { get; set; }
        public string[] Buttons { get; set; }
        /// <summary>Text typed into the prompt, for prompts that take some.</summary>
        public string Input { get; set; }
        public Task<string> Answered => answer.Task;

        public void Answer(string button)
        {
            lock (Phone.Prompts) Phone.Prompts.Remove(this);
            answer.TrySetResult(button);
        }
    }

    public static class Phone
    {
        /// <summary>Prompts open on the screen, newest last.</summary>
        public static readonly List<Prompt> Prompts = new List<Prompt>();

        /// <summary>What the phone was asked to do (browser opened, number dialled, mail composed, toast shown...).</summary>
        public static readonly List<string> Log = new List<string>();

        public static Task<string> Ask(string title, string message, params string[] buttons)
        {
            var prompt = new Prompt { Title = title, Message = message, Buttons = buttons.Where(b => b != null).ToArray() };
            lock (Prompts) Prompts.Add(prompt);
            return prompt.Answered;
        }

        public static void Tell(string what)
        {
            lock (Log) Log.Add(what);
        }

        // The phone's state, set by the device (defaults: online, GPS on in Paris, no fingerprint).
        static bool online = true;
        public static bool Online { get => online; set { online = value; OnlineChanged?.Invoke(); } }
        internal static event Action OnlineChanged;
        public static bool GpsEnabled = true;
        public static double Latitude = 48.856614, Longitude = 2.352222;
        /// <summary>Permissions decided so far (absent: granted), and what the user answers when asked for one.</summary>
        public static readonly Dictionary<Permission, PermissionStatus> Permissions = new Dictionary<Permission, PermissionStatus>();
        public static PermissionStatus PermissionAnswer = PermissionStatus.Granted;
        public static bool FingerprintAvailable;
        public const string EnrolledFinger = "enrolled finger", OtherFinger = "other finger";
        /// <summary>Picture the gallery and the camera give (null: a small generated PNG).</summary>
        public static string ImageFile;
        /// <summary>Title of the loading dialog shown, null when none.</summary>
        public static string Loading;
    }
}
