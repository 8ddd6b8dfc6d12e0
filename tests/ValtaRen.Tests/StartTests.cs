/*
 * Start-up tests. Against a back end that accepts connections but never answers, the app first
 * shows the loading page; once the port closes, it shows the error page, whose retry button builds
 * a new error page. Against the test server, it reaches the insurance start page.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using MvvmCross.Platform;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Views;
using Xunit;

namespace ValtaRen.Tests
{
    [Collection("device")]
    public class StartTests
    {
        readonly ServerFixture server;

        public StartTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>A port that takes connections and never answers, until closed (then it refuses them).</summary>
        sealed class SilentPort : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free loopback port, which Url reads back from
            /// LocalEndpoint.
            /// </summary>
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            readonly List<Socket> accepted = new List<Socket>();

            public SilentPort()
            {
                listener.Start();
                Accept();
            }

            public string Url => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;

            /// <summary>
            /// The accept loop keeps every socket open without replying, so requests hang. The
            /// exception raised once the listener stops ends the loop quietly.
            /// </summary>
            async void Accept()
            {
                try
                {
                    while (true)
                        accepted.Add(await listener.AcceptSocketAsync());
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Stopping refuses new connections and closing the accepted sockets fails the pending
            /// requests; this is what moves the app from loading to the error page.
            /// </summary>
            public void Dispose()
            {
                listener.Stop();
                accepted.ForEach(socket => socket.Close());
            }
        }

        [Fact]
        public void FirstStartWithoutBackEndShowsLoadingThenErrorPageWhoseButtonLoadsAgain()
        {
            AppHarness app;
            using (var port = new SilentPort())
            {
                // waitIdle: false lets the test look at the loading page while the start request
                // still hangs.
                app = new AppHarness(port.Url, waitIdle: false);
                Assert.Contains("page LoadingPage", app.WaitFor(AppResources.Splashcreen_LoadingText));
            }
            var screen = app.WaitFor("page LoadingErrorPage");
            // The message the code chooses: the back end failed, or the phone has no Internet.
            var online = Mvx.Resolve<IReachability>().IsHostReachable("https://www.google.com");
            Assert.Contains(online ? AppResources.ConnectionErrorWS : AppResources.ConnectionErrorOffline, screen);

            var errorPage = app.CurrentPage;
            app.Tap(AppResources.LoadingErrorPage_TextBtn);
            app.WaitFor("page LoadingErrorPage");
            Assert.IsType<LoadingErrorPage>(app.CurrentPage);
            // Retrying replaces the page with a new LoadingErrorPage instance, not the same one
            // left in place.
            Assert.NotSame(errorPage, app.CurrentPage);
        }
    
        [Fact]
        public void FirstStartWithBackEndShowsStartPage()
        {
            new AppHarness(server.Url).WaitFor("page InsuranceStartPage");
        }
    }
}
