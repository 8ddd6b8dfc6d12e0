/*
 * Exercises the main screen after a sign-in with default credentials: tabs and toolbar pages,
 * sign-out on return after a long absence, guarantees with search, beneficiary and card year
 * choices, the practitioner card and screen brightness, insurer contacts, and sharing rights with
 * a health professional. Tests tap texts or automation ids through the harness, then check the
 * screen text, the current page's view model, the window brightness or the request the server
 * kept. The activity's last-running time is a static shared by all tests, so one test sets it back
 * to DateTime.MinValue after resuming.
 */
using System;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Views;
using ValtaRen.Droid;
using Xunit;

namespace ValtaRen.Tests
{
    /// <summary>The jobs of the main screen (issue 6), signed in as jdupont (cards of last year and this year; Jean, Marie and Lucas
    /// DUPONT).</summary>
    [Collection("device")]
    public class MainScreenTests
    {
        /// <summary>
        /// The server process shared by the device collection, used for its Url and for the
        /// requests it kept.
        /// </summary>
        readonly ServerFixture server;

        public MainScreenTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Read on the main thread from the current activity's window attributes: 1f is full
        /// brightness, and BrightnessOverrideNone leaves the system value in force.
        /// </summary>
        static float Brightness => Stubs.MainThread.Instance.Run(() => Stubs.Device.Activity.Window.Attributes.ScreenBrightness);

        /// <summary>
        /// Signs in, skips the tutorial and opens the guarantees tab, the starting point of the
        /// guarantee and sharing tests.
        /// </summary>
        AppHarness SignInToGuarantees()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            app.Tap(AppResources.MainPage_NavBar_Garanty);
            app.WaitFor("page MainGuaranteesView");
            return app;
        }

        [Fact]
        public void MainScreenShowsTabsAndToolbarPagesAndSignsOut()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            // The tab bar renders as one line with the selected tab between asterisks, so the
            // rights tab is the one selected after sign-in.
            Assert.Contains("tabs: *Mes droits* | Localiser | Mes démarches | Ma mutuelle | Actualités", app.Screen);
            // Each toolbar item must open its page, and Back must return to MainPage, so none of
            // these pages replaces the main screen.
            foreach (var (item, page) in new[] { (AppResources.LoginPage_HelpLink, "TutorialPage"), (AppResources.CookiesPageTitle, "CookiesPage"),
                (AppResources.Menu_LegalMentions, "LegalNoticePage"), (AppResources.Menu_Settings, "SettingsPage") })
            {
                Assert.Contains("page " + page, app.Tap(item));
                Assert.Contains("page MainPage", app.Back());
            }
            Assert.Contains("page LoginPage", app.Tap(AppResources.Menu_Logout));
            // Signing out leaves LoginPage alone on the stack.
            Assert.Equal(1, Stubs.MainThread.Instance.Run(() => Stubs.Device.NavigationStack.Count));
        }

        [Fact]
        public void AwayMoreThan120SecondsSignsOutOnceOnReturn()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            // MainPage appears again after a page above it.
            app.Tap(AppResources.CookiesPageTitle);
            app.Back();
            app.Pause();
            // Moved 121 seconds back while the app is paused, so on resume the absence is just
            // over 120 seconds.
            CoreFormsAppCompatActivity.lastTimeAppIsRunning = DateTime.Now.AddSeconds(-121);
            var screen = app.Resume();
            Assert.Contains("page LoginPage", screen);
            Assert.DoesNotContain("crash:", screen);
            // No crash line and a single page on the stack: the sign-out on return replaced
            // everything with LoginPage.
            Assert.Equal(1, Stubs.MainThread.Instance.Run(() => Stubs.Device.NavigationStack.Count));
        }

        [Fact]
        public void AwayLessThan120SecondsKeepsTheMainScreen()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            app.Pause();
            // 110 seconds back stays under 120 seconds, so the main screen is kept.
            CoreFormsAppCompatActivity.lastTimeAppIsRunning = DateTime.Now.AddSeconds(-110);
            var screen = app.Resume();
            // Set back right after resuming so that this shared static value does not carry into
            // later tests.
            CoreFormsAppCompatActivity.lastTimeAppIsRunning = DateTime.MinValue;
            Assert.Contains("page MainPage", screen);
        }

        [Fact]
        public void GuaranteesAreFilteredExpandedAndFindAPractitionerOpensTheSearch()
        {
            // Jean's Pharmacie of this year has no description.
            var app = SignInToGuarantees();
            // A guarantee row renders as its name and value between angle brackets.
            Assert.Contains("<Auxiliaires médicaux · 100>", app.Screen);
            Assert.Contains("<Pharmacie · 100>", app.Screen);
            var screen = app.Type("searchBar", "dent");
            Assert.Contains("<Soins dentaires · 125>", screen);
            Assert.DoesNotContain("Pharmacie", screen);
            // The search keeps only matching rows, and their descriptions stay hidden until a row
            // is tapped.
            Assert.DoesNotContain("Plafond annuel", screen);
            // Tapping a row expands it to show its description.
            Assert.Contains("Plafond annuel de 1 200 € pour les prothèses", app.Tap("Soins dentaires"));
            Assert.Contains("tabs: *Mes droits*", app.Tap("GuaranteeLocalizeButton"));
            // The cast fails if the button led to another page; the search view model must hold
            // the code of the expanded guarantee.
            Assert.Equal("DENT", ((MainLocalisationView)app.CurrentPage).ViewModel.CodeGarantySelected);
        }

        [Fact]
        public void OfflineSignInShowsTheOfflineNoticeOnGuarantees()
        {
            var home = AppHarness.SignInToMainPage(server.Url).Home;
            // This run targets a closed port and starts on the data kept by the first run, which
            // reached MainPage, so the guarantees shown come from that data.
            var app = AppHarness.SignIn("http://127.0.0.1:" + ServerFixture.FreePort(), home: home, next: AppResources.LoginPage_ConnectionOffline);
            app.Tap(AppResources.OK);
            app.WaitFor("page MainPage");
            // The guarantees tab then shows the offline notice with the date of the kept data.
            Assert.Contains("Mode hors ligne : données du", app.Tap(AppResources.MainPage_NavBar_Garanty));
        }

        [Fact]
        public void ChangedBeneficiaryShowsThatPersonsGuarantees()
        {
            var app = SignInToGuarantees();
            app.Tap(AppResources.MainGuarantees_Header_BtnLabel);
            // Picking another beneficiary from the header list replaces the rows with that
            // person's guarantees only.
            var screen = app.Tap("Lucas DUPONT");
            Assert.Contains("<Lucas DUPONT>", screen);
            Assert.Contains("<Optique · 150>", screen);
            Assert.DoesNotContain("Hospitalisation", screen);
        }

        [Fact]
        public void ChangedCardIsShownOnGuaranteesPractitionerAndInsurer()
        {
            // The server dates its cards from the current year: last year's and this year's, whose managers differ.
            int last = DateTime.Today.Year - 1, current = last + 1;
            var app = SignInToGuarantees();
            // Before a card is chosen, the insurer tab shows one manager's address; after last
            // year's card is chosen it shows the other one.
            Assert.Contains("14 rue de la Paix / CS 40012", app.Tap(AppResources.MainPage_NavBar_Insurance));
            app.Tap("Mes droits");
            app.Tap(AppResources.MainPage_NavBar_Garanty);
            var screen = app.Tap(AppResources.MainPage_NavBar_Card);
            // The card button opens a popup listing both years, each with its validity period.
            Assert.Contains("popup YearSelectionPopup", screen);
            Assert.Contains($"- {last} · Carte valable du 01/01/{last} au 31/12/{last}", screen);
            Assert.Contains($"- {current} · Carte valable du 01/01/{current} au 31/12/{current}", screen);
            // Tapping a year closes the popup and applies that card to the guarantees.
            screen = app.Tap(last.ToString());
            Assert.DoesNotContain("popup", screen);
            Assert.Contains($"Début de validité : 01/01/{last}", screen);
            screen = app.Tap(AppResources.MainPage_NavBar_Insurance);
            Assert.Contains("Renvefen Gestion / 3 rue Vivienne / 75002 Paris", screen);
            // The first manager's mail is gone, so the insurer page shows only the chosen card's
            // manager.
            Assert.DoesNotContain("contact@renvefen.example", screen);
            var insurer = ((MainInsuranceView)app.CurrentPage).ViewModel;
            Assert.Equal(last, insurer.CurrentCard.Year);
            // Same instance: the insurer view model takes its manager from the shared main view
            // model.
            Assert.Same(insurer.MainViewModel.Manager, insurer.Manager);
            app.Tap("Mes droits");
            // The practitioner card follows the same chosen year.
            Assert.Contains($"Valable du 01/01/{last} au 31/12/{last}", app.Tap(AppResources.MainPage_NavBar_Practitioner));
        }

        [Fact]
        public void PractitionerCardShowsDatamatrixAtFullBrightnessUntilLeft()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            var screen = app.Tap(AppResources.MainPage_NavBar_Practitioner);
            Assert.Contains("N° adhérent : REN-100245", screen);
            Assert.Contains("[" + AppResources.MainPage_NavBar_Card + "]", screen);
            // The practitioner view model must have built its datamatrix image.
            Assert.NotNull(((MainPractitionerView)app.CurrentPage).ViewModel.DatamatrixImage);
            // Full brightness while the card is shown; leaving the tab must restore the system
            // brightness.
            Assert.Equal(1f, Brightness);
            app.Tap(AppResources.MainPage_NavBar_Insurance);
            Assert.Equal(Android.Views.WindowManagerLayoutParams.BrightnessOverrideNone, Brightness);
        }

        [Fact]
        public void InsurerContactCallsAndMailsTheManager()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            app.Tap(AppResources.MainPage_NavBar_Insurance);
            // Taps on the phone number and on the mail address are checked through the lines the
            // phone logs for the dialer and mail actions.
            Assert.Contains("log: dialer: 01 44 55 66 77", app.Tap("01 44 55 66 77"));
            Assert.Contains("log: mail: to=contact@renvefen.example", app.Tap("contact@renvefen.example"));
        }

        [Fact]
        public void ShareRightsSendsTheCardToAPickedProfessional()
        {
            var app = SignInToGuarantees();
            app.Tap(AppResources.MainGuarantees_Header_Share);
            app.WaitFor("MARTIN Claire");
            // The picked professional's address is shown masked.
            Assert.Contains("c.m*****@medecin.example", app.Tap("MARTIN Claire"));
            app.Tap(AppResources.ShareRights_sendBtn);
            app.WaitFor("Voulez-vous envoyer vos droits Tiers-payant à c.m*****@medecin.example ?");
            app.Tap(AppResources.OK);
            app.WaitFor(AppResources.ShareRights_SendCardTP_OK);
            // The server must have received the full address, so the mask is used only on screen;
            // the body also carries the account's member number and insee.
            var body = server.Received("TP", r => (string)r["email_PS"] == "c.martin@medecin.example");
            Assert.Equal("REN-100245", (string)body["numero_adherent"]);
            Assert.Equal("180057511234580", (string)body["insee"]);
        }

        [Fact]
        public void ShareRightsRefusesAMalformedAddressAndTellsOfAProfessionalWithoutOne()
        {
            var app = SignInToGuarantees();
            app.Tap(AppResources.MainGuarantees_Header_Share);
            app.WaitFor("Hôpital Saint-Antoine");
            // An address with nothing after @ is refused with the bad format popup when sending.
            app.Type("searchBar", "dr.martin@");
            app.Tap(AppResources.ShareRights_sendBtn);
            app.WaitFor(AppResources.ShareRights_SendCardTP_Popup_BadFormatEmail);
            app.Tap("Ok");
            // Picking a professional without an address shows a message instead of filling the
            // field.
            app.Tap("Hôpital Saint-Antoine");
            app.WaitFor("Aucune adresse mail n'est disponible pour ce professionnel de santé");
        }
    }
}
