/*
 * UI tests that sign in to the app through the harness against the shared test server and exercise
 * three features: searching professionals on the map (by department, by town, near the phone's
 * location, and offline), a pin's detail actions, and the partner news tab. Each test signs in
 * fresh with SignInToMainPage, then taps, types and picks by visible text or element name. They
 * assert on the screen text that Tap and WaitFor return, whose "pin …", "log: …", "switch …" and
 * "page …" lines show map markers, stubbed platform calls, switch states and the current page. The
 * "device" collection runs these tests one after another, which matters because one test changes
 * the static Stubs.Phone state and restores it afterwards.
 */
using System;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Views;
using Xunit;

namespace ValtaRen.Tests
{
    /// <summary>Issue 8: the professional search on the map, the professional's detail and the partner's news.</summary>
    [Collection("device")]
    public class SearchAndNewsTests
    {
        /// <summary>
        /// Fixture whose Url is the back end that every sign-in in this class targets.
        /// </summary>
        readonly ServerFixture server;

        /// <summary>
        /// xUnit passes in the ServerFixture, so all tests share one server instance.
        /// </summary>
        public SearchAndNewsTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Opens the localize tab and picks the profession, then types a partial department name.
        /// It waits for the matching suggestion to appear before tapping it, because tapping before
        /// the autocomplete list loads would find nothing, and then starts the search.
        /// </summary>
        static void SearchInDepartment(AppHarness app, string profession, string typed, string department)
        {
            app.Tap(AppResources.MainPage_TabBar_Localize);
            app.WaitFor("page MainLocalisationView");
            app.Pick(AppResources.MainLocalisation_Placeholder_Professions, profession);
            app.Type("Department_Entry", typed);
            app.WaitFor(department);
            app.Tap(department);
            app.Tap(AppResources.MainLocalisationPage_SearchHPPopup_Title);
        }

        [Fact]
        public void SearchInADepartmentPutsItsProfessionalsOnTheMap()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            SearchInDepartment(app, "Médecin généraliste", "par", "75 - Paris");
            // WaitFor returns once the expected pin is drawn; the second check makes sure a
            // professional the search should leave out is not on the same screen.
            var screen = app.WaitFor("pin MARTIN Claire — 12 rue de Rivoli 75004 Paris");
            Assert.DoesNotContain("DUBOIS", screen);
        }

        [Fact]
        public void SearchInATownWithoutProfessionalIsToldSo()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            app.Tap(AppResources.MainPage_TabBar_Localize);
            app.Pick(AppResources.MainLocalisation_Placeholder_Professions, "Chirurgien-dentiste");
            // It waits for one town suggestion and then taps a different one, so the whole
            // suggestion list for the typed prefix must have loaded.
            app.Type("city_Entry", "lyo");
            app.WaitFor("Lyon (69009)");
            app.Tap("Lyon (69001)");
            app.Tap(AppResources.MainLocalisationPage_SearchHPPopup_Title);
            // The no-result popup has to be dismissed with Ok before the screen is checked for the
            // absence of any pin.
            app.WaitFor(AppResources.MainLocalisationPage_SearchHPPopup_Text_NoResult);
            app.Tap("Ok");
            Assert.DoesNotContain("pin ", app.Screen);
        }

        [Fact]
        public void SearchNearMeWaitsForTheLocationPermissionWithoutFreezingThenFindsTheNearest()
        {
            // Sets location to Unknown under a lock on the shared dictionary and makes the next
            // prompt answer Denied, so the first toggle asks and is refused. The finally block
            // removes the override and sets the answer back to Granted for the later tests in the
            // collection.
            lock (Stubs.Phone.Permissions) Stubs.Phone.Permissions[Permission.Location] = PermissionStatus.Unknown;
            Stubs.Phone.PermissionAnswer = PermissionStatus.Denied;
            try
            {
                var app = AppHarness.SignInToMainPage(server.Url);
                // With the permission refused, opening the tab shows the near-me switch disabled
                // plus the permission notice. That notice's button opens the app's settings page
                // through an intent.
                Assert.Contains("switch off (disabled)", app.Tap(AppResources.MainPage_TabBar_Localize));
                app.WaitFor(AppResources.LoginPage_LocationAutorisation_Texte);
                Assert.Contains("log: intent: android.settings.APPLICATION_DETAILS_SETTINGS package:", app.Tap(AppResources.LoginPage_LocationAutorisation_BtnGo_Texte));
                // The network lost and back enables the switch again, the permission still refused.
                app.Set("online", "off");
                // Waiting for the lost-connection message makes sure the app noticed the change
                // before the network comes back.
                app.WaitFor(AppResources.MainLocalisationPage_LostInternetConnection);
                app.Set("online", "on");
                // Switched before the tap so that the prompt raised by the toggle grants location.
                Stubs.Phone.PermissionAnswer = PermissionStatus.Granted;
                // Tap runs on a worker task so that a blocked UI fails the test after 40 seconds
                // instead of hanging it. The returned screen still shows the permission prompt,
                // which stays until OK is tapped.
                var toggle = Task.Run(() => app.Tap(AppResources.MainLocalisation_Near_Label));
                Assert.True(toggle.Wait(TimeSpan.FromSeconds(40)), "the app froze");
                Assert.Contains("prompt \"Demande de permission\"", toggle.Result);
                var screen = app.Tap("OK");
                Assert.Contains("log: permission asked: Location -> Granted", screen);
                Assert.Contains("switch on", screen);

                // With location granted, no department or town is entered; the search uses
                // position, and a pin the search should leave out must be absent.
                app.Pick(AppResources.MainLocalisation_Placeholder_Professions, "Chirurgien-dentiste");
                app.Tap(AppResources.MainLocalisationPage_SearchHPPopup_Title);
                screen = app.WaitFor("pin BERNARD Luc");
                Assert.DoesNotContain("ROUX", screen);
            }
            finally
            {
                lock (Stubs.Phone.Permissions) Stubs.Phone.Permissions.Remove(Permission.Location);
                Stubs.Phone.PermissionAnswer = PermissionStatus.Granted;
            }
        }

        [Fact]
        public void SearchOfflineIsToldAndSendsNothing()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            // The app goes offline before the tab opens, so the page shows the no-Internet notice
            // from the start.
            app.Set("online", "off");
            app.Tap(AppResources.MainPage_TabBar_Localize);
            app.WaitFor(AppResources.MainLocalisationPage_InternetNotAvailable);
            app.Pick(AppResources.MainLocalisation_Placeholder_Professions, "Médecin généraliste");
            // Offline, the near switch still turns on, yet starting the search draws no pin.
            Assert.Contains("switch on", app.Tap(AppResources.MainLocalisation_Near_Label));
            app.Tap(AppResources.MainLocalisationPage_SearchHPPopup_Title);
            Assert.DoesNotContain("pin ", app.Screen);
        }

        [Fact]
        public void TappedPinShowsItsDetailWhoseActionsCallGuideAddShareAndAskTheHospital()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            SearchInDepartment(app, "Établissement hospitalier", "par", "75 - Paris");
            app.WaitFor("pin Hôpital Saint-Antoine");
            // Tapping the pin opens its action menu, which includes the establishment's phone
            // number.
            var screen = app.Tap("Hôpital Saint-Antoine");
            Assert.Contains("menu:", screen);
            Assert.Contains("01 49 28 20 00", screen);

            // Each icon's Tap returns the log of the stubbed platform call it made: the dialer,
            // the map with coordinates and name, and a contact-insert intent.
            Assert.Contains("log: dialer: 01 49 28 20 00", app.Tap("appeler.png"));
            Assert.Contains("log: map: 48.8497, 2.3838 Hôpital Saint-Antoine", app.Tap("itineraire.png"));
            Assert.Contains("log: intent: android.intent.action.INSERT vnd.android.cursor.dir/raw_contact name=Hôpital Saint-Antoine,", app.Tap("ajouter_contact.png"));
            // Sharing sends name, type and address as newline-separated text; "\r" is stripped so
            // the check holds with either line ending, and the menu is closed afterwards.
            screen = app.Tap("partager_contact.png");
            Assert.Contains("text=Hôpital Saint-Antoine\nÉtablissement hospitalier\n184 rue du Faubourg Saint-Antoine", screen.Replace("\r", ""));
            Assert.DoesNotContain("menu:", screen);

            // The search is run again and the pin reopened because sharing closed the menu.
            app.Tap(AppResources.MainLocalisationPage_SearchHPPopup_Title);
            app.Tap("Hôpital Saint-Antoine");
            // The hospital icon asks for a beneficiary, then opens the hospital view prefilled
            // with the department and the establishment.
            app.Tap("hospital_purple.png");
            app.WaitFor("page ChooseBeneficiaryView");
            app.Tap("Marie DUPONT");
            screen = app.WaitFor("page MainHospitalView");
            Assert.Contains("75 - Paris", screen);
            Assert.Contains("\": Hôpital Saint-Antoine", screen);
        }

        [Fact]
        public void NewsTabShowsThePartnerNewsWithItsDateAndOpensItsLink()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            app.Tap(AppResources.MainPage_NavBar_News);
            var screen = app.WaitFor("Téléconsultation incluse dans votre contrat");
            // The expected date is formatted into the same resource string the app uses, with the
            // current year, so the check passes whatever year the test runs.
            Assert.Contains(string.Format(AppResources.MainNews_LastUpadte, "01/12/" + DateTime.Today.Year), screen);
            Assert.DoesNotContain(AppResources.MainNews_NoNews_Offline, screen);
            Assert.Contains("log: browser: http://renvefen.example/teleconsultation", app.Tap("En savoir plus"));

            // Velronia has no news: the server answers 404, told to the user on each visit.
            app = AppHarness.SignInToMainPage(server.Url, "VELRONIA", "cbernard", "Velronia#7");
            app.Tap(AppResources.MainPage_NavBar_News);
            app.WaitFor(AppResources.MainHospital_SendDemand_ErrorCodeMessage);
            app.Tap(AppResources.OK);
            // Leaving for another tab and coming back loads the news again, so the error must
            // reappear while the news page stays current and nothing crashes.
            app.Tap(AppResources.MainPage_NavBar_Insurance);
            screen = app.Tap(AppResources.MainPage_NavBar_News);
            Assert.Contains(AppResources.MainHospital_SendDemand_ErrorCodeMessage, screen);
            Assert.IsType<MainNewsView>(app.CurrentPage);
            Assert.DoesNotContain("crash:", screen);
        }

        [Fact]
        public void NewsTabOfflineShowsTheOfflineNotice()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            app.Set("online", "off");
            app.Tap(AppResources.MainPage_NavBar_News);
            // Offline, the page shows its notice instead of news, so no item link and no crash may
            // appear.
            var screen = app.WaitFor(AppResources.MainNews_NoNews_Offline);
            Assert.IsType<MainNewsView>(app.CurrentPage);
            Assert.DoesNotContain("En savoir plus", screen);
            Assert.DoesNotContain("crash:", screen);
        }
    }
}
