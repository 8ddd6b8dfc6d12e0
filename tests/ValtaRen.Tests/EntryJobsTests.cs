/*
 * Drives the app through its entry flows: first start, accepting the terms, choosing an insurer,
 * signing in online, offline, with a wrong password or by fingerprint, the tutorial, and the
 * toolbar side pages. Each test gets a fresh data folder from AppHarness, unless it passes the
 * Home of an earlier run to act as a returning user on the same stored data. Checks read the
 * rendered screen text, the depth of the navigation stack read on the main thread, and the
 * analytics instance's events and collection flag. The "device" collection shares one server
 * process, and tests run one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Platform;
using ValtaRen.Core;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Resources;
using Xunit;

namespace ValtaRen.Tests
{
    /// <summary>The jobs from the start to the main screen, and the side screens (issue 5).</summary>
    [Collection("device")]
    public class EntryJobsTests
    {
        /// <summary>
        /// The server process shared by every test in the device collection; only its Url is used
        /// here.
        /// </summary>
        readonly ServerFixture server;

        public EntryJobsTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Read on the main thread, where the navigation stack lives; the counts asserted below
        /// tell whether earlier pages were replaced or left under the current one.
        /// </summary>
        static int StackCount => Stubs.MainThread.Instance.Run(() => Stubs.Device.NavigationStack.Count);

        static bool AnalyticsCollection => Firebase.Analytics.FirebaseAnalytics.GetInstance(null).CollectionEnabled;

        /// <summary>The category of the last action event the app logged (the stand-in's Bundle keeps its strings).</summary>
        static string LastActionCategory()
        {
            // Events and the collection flag are both read from the instance obtained with a null
            // context, the one the app's consent and event calls are checked against.
            var events = Firebase.Analytics.FirebaseAnalytics.GetInstance(null).Events;
            // Locking the event list keeps it from changing while Last scans it.
            lock (events)
            {
                // Last throws when no action event has been logged, so calling this too early
                // fails the test instead of returning null.
                var bundle = events.Last(e => e.Key == GAConstantes.EVENT_ACTION).Value;
                // The category is read from the Bundle's private strings field by reflection; if
                // that field is renamed or retyped, GetValue or the cast fails.
                var strings = (Dictionary<string, string>)typeof(Android.OS.Bundle).GetField("strings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bundle);
                // Returns null when the bundle has no category key, which the caller's
                // Assert.Equal then reports.
                return strings.GetValueOrDefault(GAConstantes.EVENT_KEY_CATEGORY);
            }
        }

        [Fact]
        public void StartRoutingSendsReturningUserToLoginWithLastLogin()
        {
            // Only the data folder of the first run is kept; the second constructor clears
            // registrations, subscribers and popups before launching again on that data.
            var home = AppHarness.SignIn(server.Url).Home;
            var screen = new AppHarness(server.Url, home: home).WaitFor("page LoginPage");
            // An entry renders as its text followed by its automation id, so this checks that the
            // username field holds the login kept from the first run.
            Assert.Contains("jdupont #LoginPageUsernameInput", screen);
        }

        [Fact]
        public void StartPageOpensTermsAndContinuesOnceAcceptedToOneInsurerList()
        {
            var app = new AppHarness(server.Url);
            app.WaitFor("page InsuranceStartPage");
            // The expected URL is read from the resolved configuration, so the test follows
            // whatever legal notice URL the app is configured with.
            Assert.Contains(Mvx.Resolve<IConfigurationSettings>().WebServiceLegalNoticeUrl,
                app.Tap(AppResources.InsuranceStartPage_CGULabel + " " + AppResources.InsuranceStartPage_CGULink));
            // While the switch is off, the continue button leaves the user on the start page.
            Assert.Contains("page InsuranceStartPage", app.Tap(AppResources.InsuranceStartPage_TextButton));
            // With analytics on, accepting the terms logs its event with its category.
            Firebase.Analytics.FirebaseAnalytics.GetInstance(null).SetAnalyticsCollectionEnabled(true);
            // Collection was enabled just before, so the event logged by turning the switch on is
            // the last action event read here.
            app.Pick("AcceptTermsOfUseSwitch", "on");
            Assert.Equal(GAConstantes.EVENT_TYPE_LINK, LastActionCategory());
            app.Tap(AppResources.InsuranceStartPage_TextButton);
            app.WaitFor("page InsuranceListPage");
            // Going back and continuing a second time must not stack a second list page.
            app.Back();
            app.Pick("AcceptTermsOfUseSwitch", "on");
            app.Tap(AppResources.InsuranceStartPage_TextButton);
            app.WaitFor("page InsuranceListPage");
            // Two pages: the start page and a single list page, even after continuing twice.
            Assert.Equal(2, StackCount);
        }

        [Fact]
        public void InsuranceListLeadsToRedirectPageWhichOpensTheStoreOrLetsPickAnother()
        {
            // The partner chosen here leads to RedirectPage instead of LoginPage.
            var app = AppHarness.ChoosePartner(server.Url, "CAISSE SOLVANE");
            app.WaitFor("page RedirectPage");
            // The store button is checked through the line the phone logs for the VIEW intent on a
            // market details link.
            Assert.Contains("log: intent: android.intent.action.VIEW market://details?id=", app.Tap("StoreButton"));
            app.Tap("ChangePartnerButton");
            app.WaitFor("page InsuranceListPage");
            app.Tap("RENVEFEN");
            app.WaitFor("page LoginPage");
            // LoginPage is the only page left, so the start, list and redirect pages were replaced
            // rather than stacked.
            Assert.Equal(1, StackCount);
        }

        [Fact]
        public void SignInOpensTutorialFirstThenMainPage()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            // After signing out, only the password is typed because the username is kept, and
            // signing in again goes straight to MainPage without the tutorial.
            app.Tap("HideableToolBarLogoutItem");
            app.WaitFor("page LoginPage");
            app.Type("LoginPagePasswordInput", "Renvefen2026!");
            app.Tap(AppResources.LoginPage_LoginButton);
            app.WaitFor("page MainPage");
        }

        [Fact]
        public void TutorialShowsCookiePageOnFirstSignInAndFinishesOnMainPage()
        {
            var app = AppHarness.SignIn(server.Url);
            // The tutorial opens on slide 1 of 9, which holds the cookie consent text.
            Assert.Contains("carousel 1/9:", app.WaitFor(AppResources.CookiesAccept));
            Assert.Contains("carousel 2/9:", app.Pick("carousel", "2"));
            // On slide 9 the button shows the end label.
            Assert.Contains("[" + AppResources.TutorialPage_TextButtonEnd + "]", app.Pick("carousel", "9"));
            app.Tap(AppResources.TutorialPage_TextButtonEnd);
            app.WaitFor("page MainPage");
        }

        [Fact]
        public void SettingsFingerprintChoiceIsUsedByTheNextSignIn()
        {
            // FingerprintAvailable is a process-wide phone setting, so it is reset in finally for
            // the tests that follow.
            Stubs.Phone.FingerprintAvailable = true;
            try
            {
                var app = AppHarness.SignInToMainPage(server.Url);
                app.Tap("HideableToolBarSettingsItem");
                // Before the option is turned on, the settings page does not show the fingerprint
                // detail text.
                Assert.DoesNotContain(AppResources.Settings_Fingerprint_Detail, app.WaitFor("page SettingsPage"));
                app.Pick(AppResources.Settings_Fingerprint, "on");
                // Starting again on the same Home brings the fingerprint prompt at launch; tapping
                // the enrolled finger signs in without a password.
                app = new AppHarness(server.Url, home: app.Home);
                app.WaitFor("prompt");
                app.Tap(Stubs.Phone.EnrolledFinger);
                app.WaitFor("page MainPage");
                app.Tap("HideableToolBarSettingsItem");
                app.WaitFor("page SettingsPage");
                app.Pick(AppResources.Settings_Fingerprint, "off");
                // With the option off, the next launch shows LoginPage with neither the
                // fingerprint label nor a prompt.
                var screen = new AppHarness(server.Url, home: app.Home).WaitFor("page LoginPage");
                Assert.DoesNotContain(AppResources.LoginPage_AndroidFingerprintAuthLabel, screen);
                Assert.DoesNotContain("prompt", screen);
            }
            finally
            {
                Stubs.Phone.FingerprintAvailable = false;
            }
        }

        [Fact]
        public void CookiesConsentIsStoredAndReachesAnalytics()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            app.Tap("HideableToolBarCookiesItem");
            app.WaitFor("page CookiesPage");
            // Each toggle of the cookie switch sets the analytics collection flag at once, as the
            // check after each Pick shows.
            app.Pick(AppResources.CookiesAccept, "on");
            Assert.True(AnalyticsCollection);
            app.Pick(AppResources.CookiesAccept, "off");
            Assert.False(AnalyticsCollection);
            app.Back();
            app.Tap("HideableToolBarCookiesItem");
            // Reopening the page shows the switch off, so the last choice was stored and did not
            // just stay in the page.
            Assert.Contains(AppResources.CookiesAccept + " · switch off", app.WaitFor("page CookiesPage"));
        }

        [Fact]
        public void LegalNoticeShowsTheSignedInUsersTerms()
        {
            // Signing in with another partner's account checks that the legal notice follows the
            // signed-in user's partner and not one fixed address.
            var app = AppHarness.SignInToMainPage(server.Url, "VELRONIA", "cbernard", "Velronia#7");
            app.Tap("HideableToolBarLegalMentionsItem");
            app.WaitFor("web: https://velronia.example/mentions-legales");
        }

        // Rules the sign-in rests on.

        [Fact]
        public void EmptyFieldsAreRefused()
        {
            var app = AppHarness.ChoosePartner(server.Url, "RENVEFEN");
            app.WaitFor("page LoginPage");
            // With both fields empty, tapping sign-in shows both required messages at once and
            // stays on LoginPage.
            var screen = app.Tap(AppResources.LoginPage_LoginButton);
            Assert.Contains(AppResources.LoginPage_LoginRequired, screen);
            Assert.Contains(AppResources.LoginPage_PasswordRequired, screen);
            Assert.Contains("page LoginPage", screen);
        }

        [Fact]
        public void WrongPasswordShowsInvalidCredentials()
        {
            // The expected next text is the failure prompt with its title and message, so SignIn
            // returns only once the server has refused the password.
            AppHarness.SignIn(server.Url, password: "Renvefen2025!", next: "prompt \"" + AppResources.LoginFailed + "\": " + AppResources.InvalidCredentials);
        }

        [Fact]
        public void OfflineSignInUsesTheStoredCredentials()
        {
            var home = AppHarness.SignIn(server.Url).Home;
            // This run targets a closed port, so the server cannot be reached and the stored
            // credentials lead to the offline notice; after OK the tutorial opens as it does
            // online.
            var app = AppHarness.SignIn("http://127.0.0.1:" + ServerFixture.FreePort(), home: home, next: AppResources.LoginPage_ConnectionOffline);
            app.Tap(AppResources.OK);
            app.WaitFor("page TutorialPage");
        }

        [Fact]
        public void BiometricSignInAfterSignOutSendsTheStoredPassword()
        {
            Stubs.Phone.FingerprintAvailable = true;
            try
            {
                var app = AppHarness.SignInToMainPage(server.Url);
                app.Tap("HideableToolBarSettingsItem");
                app.WaitFor("page SettingsPage");
                app.Pick(AppResources.Settings_Fingerprint, "on");
                app.Back();
                app.Tap("HideableToolBarLogoutItem");
                // After signing out, LoginPage offers the fingerprint label because the option was
                // turned on in settings.
                app.WaitFor(AppResources.LoginPage_AndroidFingerprintAuthLabel);
                app.Tap(AppResources.LoginPage_AndroidFingerprintAuthLabel);
                app.WaitFor("prompt");
                app.Tap(Stubs.Phone.EnrolledFinger);
                // Reaching MainPage after the finger is tapped shows that the stored password was
                // sent and accepted.
                app.WaitFor("page MainPage");
            }
            finally
            {
                Stubs.Phone.FingerprintAvailable = false;
            }
        }

        [Fact]
        public void LoginPageHelpsWithForgottenPasswordTutorialAndChangingInsurer()
        {
            var app = AppHarness.ChoosePartner(server.Url, "RENVEFEN");
            app.WaitFor("page LoginPage");
            app.Tap(AppResources.LoginPage_ProblemConnectionLink);
            // The button is found by its upper-cased label, the form in which the screen renders
            // it; it opens the partner's web site.
            Assert.Contains("https://renvefen.example", app.Tap(AppResources.LoginPage_GotoWebSite_BtnLabel.ToUpper()));
            app.Tap(AppResources.LoginPage_HelpLink);
            // The help tutorial has eight slides, against nine after a first sign-in.
            Assert.Contains("carousel 1/8:", app.WaitFor("page TutorialPage"));
            app.Tap("TutorielPageNextOrEndBtn");
            app.WaitFor("page LoginPage");
            app.Tap("ChangePartnerButton");
            app.WaitFor("page InsuranceListPage");
            app.Tap("VELRONIA");
            // Changing partner from LoginPage ends on the other partner's login page, found by its
            // own username label.
            app.WaitFor("Identifiant Velronia");
        }
    }
}
