using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using ValtaRen.Core.Resources;
using Xunit;

// Xamarin.Forms, MvvmCross's IoC and the device are process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValtaRen.Tests
{
    /// <summary>The stand-in server (stubs/Server) run as a process on a free port, once for all the tests.</summary>
    public sealed class ServerFixture : IDisposable
    {
        readonly Process process;

        /// <summary>The lines the server printed: each request it keeps is one JSON line.</summary>
        public List<string> Output { get; } = new List<string>();

        public string Url { get; }

        public ServerFixture()
        {
            Url = "http://127.0.0.1:" + FreePort();
            var dll = Path.Combine(AppContext.BaseDirectory, "ValtaRen.Server.dll");
            process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --urls " + Url)
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            process.OutputDataReceived += (s, e) => { lock (Output) if (e.Data != null) Output.Add(e.Data); };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            using (var http = new HttpClient())
                for (var clock = Stopwatch.StartNew(); ; Thread.Sleep(100))
                {
                    try
                    {
                        http.GetAsync(Url).Wait();
                        return;
                    }
                    catch (Exception) when (clock.Elapsed < TimeSpan.FromSeconds(30) && !process.HasExited)
                    {
                    }
                }
        }

        /// <summary>The body of the request of this kind (RBT, PEC, TP) the server kept and printed, that matches.</summary>
        public JObject Received(string kind, Func<JObject, bool> match)
        {
            for (var clock = Stopwatch.StartNew(); clock.Elapsed < TimeSpan.FromSeconds(10); Thread.Sleep(50))
            {
                string[] lines;
                lock (Output) lines = Output.ToArray();
                var found = lines.Where(l => l.StartsWith("{\"demande\":\"" + kind + "-")).Select(l => (JObject)JObject.Parse(l)["recu"]).FirstOrDefault(match);
                if (found != null)
                    return found;
            }
            throw new Xunit.Sdk.XunitException("no " + kind + " request received");
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            process.Kill(true);
            process.WaitForExit();
        }
    }

    [CollectionDefinition("device")]
    public class DeviceCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>The Renvefen app started on the device (MainApplication, MainActivity) with fresh app data, and what a
    /// user does on it; each action waits until the app is idle.</summary>
    public class AppHarness
    {
        public string Home { get; }

        /// <summary>Starts the app against the server at serverUrl, with its own empty data folder, and waits until it
        /// is idle unless told not to; given the home of an app run before, the app starts again on its data.</summary>
        public AppHarness(string serverUrl, bool waitIdle = true, string home = null)
        {
            Home = home ?? Path.Combine(Path.GetTempPath(), "valtaren-phone-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("VALTAREN_SERVER_URL", serverUrl);
            // A new process on a phone: no registration, subscriber, popup or prompt of the app run before.
            Stubs.MainThread.Instance.Run(() =>
            {
                MvvmCross.Platform.Mvx.ClearAllRegistrations();
                typeof(Xamarin.Forms.MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
                lock (Stubs.Phone.Prompts) Stubs.Phone.Prompts.Clear();
                Stubs.Phone.Loading = null;
                Stubs.Phone.Online = true;
            });
            Stubs.Screen.Reset();
            Stubs.Device.Launch(typeof(ValtaRen.Droid.Renvefen.MainApplication).Assembly);
            if (waitIdle)
                Stubs.Device.WaitIdle();
        }

        /// <summary>An app whose back end cannot be reached (a closed port).</summary>
        public static AppHarness WithoutServer() => new AppHarness("http://127.0.0.1:" + ServerFixture.FreePort());

        /// <summary>From a first start: accepts the terms and taps the partner in the list.</summary>
        public static AppHarness ChoosePartner(string serverUrl, string partner)
        {
            var app = new AppHarness(serverUrl);
            app.WaitFor("page InsuranceStartPage");
            app.Pick("AcceptTermsOfUseSwitch", "on");
            app.Tap(AppResources.InsuranceStartPage_TextButton);
            app.WaitFor(partner);
            app.Tap(partner);
            return app;
        }

        /// <summary>Signs in from a first start, or given the home of an app run before, on its LoginPage with the login
        /// it kept; waits for next.</summary>
        public static AppHarness SignIn(string serverUrl, string partner = "RENVEFEN", string login = "jdupont", string password = "Renvefen2026!",
            string home = null, string next = "page TutorialPage")
        {
            var app = home == null ? ChoosePartner(serverUrl, partner) : new AppHarness(serverUrl, home: home);
            app.WaitFor("page LoginPage");
            if (home == null)
                app.Type("LoginPageUsernameInput", login);
            app.Type("LoginPagePasswordInput", password);
            app.Tap(AppResources.LoginPage_LoginButton);
            app.WaitFor(next);
            return app;
        }

        /// <summary>Signs in from a first start and skips the tutorial.</summary>
        public static AppHarness SignInToMainPage(string serverUrl, string partner = "RENVEFEN", string login = "jdupont", string password = "Renvefen2026!")
        {
            var app = SignIn(serverUrl, partner, login, password);
            app.Tap("TutorielPageNextOrEndBtn");
            app.WaitFor("page MainPage");
            return app;
        }

        public string Screen => Stubs.Screen.Text();

        public string Tap(string target) { Stubs.Screen.Tap(target); return Screen; }
        public string Type(string field, string text) { Stubs.Screen.Type(field, text); return Screen; }
        public string Enter(string field) { Stubs.Screen.Enter(field); return Screen; }
        public string Pick(string field, string value) { Stubs.Screen.Pick(field, value); return Screen; }
        public string Set(string state, string value) { Stubs.Screen.Set(state, value); return Screen; }
        public string Back() { Stubs.Device.Back(); Stubs.Device.WaitIdle(); return Screen; }
        public string Pause() { Stubs.Device.Pause(); Stubs.Device.WaitIdle(); return Screen; }
        public string Resume() { Stubs.Device.Resume(); Stubs.Device.WaitIdle(); return Screen; }

        public Xamarin.Forms.Page CurrentPage => Stubs.MainThread.Instance.Run(() => Stubs.Device.CurrentPage);

        /// <summary>Waits until the screen (or a phone's log line since) shows the text, and returns the screen; fails
        /// with the screen last seen.</summary>
        public string WaitFor(string text, int seconds = 10)
        {
            var screen = "";
            var log = "";
            for (var clock = Stopwatch.StartNew(); clock.Elapsed < TimeSpan.FromSeconds(seconds); Thread.Sleep(50))
            {
                screen = Screen;
                log += string.Concat(screen.Split('\n').Where(line => line.StartsWith("log: ")));
                if (screen.Contains(text) || log.Contains(text))
                    return screen;
            }
            throw new Xunit.Sdk.XunitException("'" + text + "' not shown in " + seconds + "s; screen:\n" + screen);
        }
    }
}
