using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Views;
using ValtaRen.Droid;
using Xunit;

namespace ValtaRen.Tests
{
    /// <summary>The jobs of the main screen (issue 6), signed in as jdupont (cards 2025 and 2026; Jean, Marie and Lucas
    /// DUPONT).</summary>
    [Collection("device")]
    public class MainScreenTests
    {
        readonly ServerFixture server;

        public MainScreenTests(ServerFixture server)
        {
            this.server = server;
        }

        static float Brightness => Stubs.MainThread.Instance.Run(() => Stubs.Device.Activity.Window.Attributes.ScreenBrightness);

        AppHarness SignInToMainPage(string serverUrl = null, string home = null)
        {
            var app = new AppHarness(serverUrl ?? server.Url, home: home);
            if (home == null)
            {
                app.WaitFor("page InsuranceStartPage");
                app.Pick("AcceptTermsOfUseSwitch", "on");
                app.Tap(AppResources.InsuranceStartPage_TextButton);
                app.WaitFor("RENVEFEN");
                app.Tap("RENVEFEN");
                app.Type("LoginPageUsernameInput", "jdupont");
            }
            app.WaitFor("page LoginPage");
            app.Type("LoginPagePasswordInput", "Renvefen2026!");
            app.Tap(AppResources.LoginPage_LoginButton);
            if (serverUrl != null)
            {
                app.WaitFor(AppResources.LoginPage_ConnectionOffline);
                app.Tap(AppResources.OK);
            }
            if (home == null)
            {
                app.WaitFor("page TutorialPage");
                app.Tap("TutorielPageNextOrEndBtn");
            }
            app.WaitFor("page MainPage");
            return app;
        }

        AppHarness SignInToGuarantees()
        {
            var app = SignInToMainPage();
            app.Tap(AppResources.MainPage_NavBar_Garanty);
            app.WaitFor("page MainGuaranteesView");
            return app;
        }

        [Fact]
        public void MainScreenShowsTabsAndToolbarPagesAndSignsOut()
        {
            var app = SignInToMainPage();
            Assert.Contains("tabs: *Mes droits* | Localiser | Mes démarches | Ma mutuelle | Actualités", app.Screen);
            foreach (var (item, page) in new[] { (AppResources.LoginPage_HelpLink, "TutorialPage"), (AppResources.CookiesPageTitle, "CookiesPage"),
                (AppResources.Menu_LegalMentions, "LegalNoticePage"), (AppResources.Menu_Settings, "SettingsPage") })
            {
                Assert.Contains("page " + page, app.Tap(item));
                Assert.Contains("page MainPage", app.Back());
            }
            Assert.Contains("page LoginPage", app.Tap(AppResources.Menu_Logout));
            Assert.Equal(1, Stubs.MainThread.Instance.Run(() => Stubs.Device.NavigationStack.Count));
        }

        [Fact]
        public void AwayMoreThan120SecondsSignsOutOnceOnReturn()
        {
            var app = SignInToMainPage();
            // MainPage appears again after a page above it.
            app.Tap(AppResources.CookiesPageTitle);
            app.Back();
            app.Pause();
            CoreFormsAppCompatActivity.lastTimeAppIsRunning = DateTime.Now.AddSeconds(-121);
            var screen = app.Resume();
            Assert.Contains("page LoginPage", screen);
            Assert.DoesNotContain("crash:", screen);
            Assert.Equal(1, Stubs.MainThread.Instance.Run(() => Stubs.Device.NavigationStack.Count));
        }

        [Fact]
        public void AwayLessThan120SecondsKeepsTheMainScreen()
        {
            var app = SignInToMainPage();
            app.Pause();
            CoreFormsAppCompatActivity.lastTimeAppIsRunning = DateTime.Now.AddSeconds(-110);
            var screen = app.Resume();
            CoreFormsAppCompatActivity.lastTimeAppIsRunning = DateTime.MinValue;
            Assert.Contains("page MainPage", screen);
        }

        [Fact]
        public void GuaranteesAreFilteredExpandedAndFindAPractitionerOpensTheSearch()
        {
            var app = SignInToGuarantees();
            Assert.Contains("<Auxiliaires médicaux · 100>", app.Screen);
            var screen = app.Type("searchBar", "dent");
            Assert.Contains("<Soins dentaires · 125>", screen);
            Assert.DoesNotContain("Pharmacie", screen);
            Assert.DoesNotContain("Plafond annuel", screen);
            Assert.Contains("Plafond annuel de 1 200 € pour les prothèses", app.Tap("Soins dentaires"));
            Assert.Contains("tabs: *Mes droits*", app.Tap("GuaranteeLocalizeButton"));
            Assert.Equal("DENT", ((MainLocalisationView)app.CurrentPage).ViewModel.CodeGarantySelected);
        }

        [Fact]
        public void OfflineSignInShowsTheOfflineNoticeOnGuarantees()
        {
            var home = SignInToMainPage().Home;
            var app = SignInToMainPage("http://127.0.0.1:" + ServerFixture.FreePort(), home);
            Assert.Contains("Mode hors ligne : données du", app.Tap(AppResources.MainPage_NavBar_Garanty));
        }

        [Fact]
        public void ChangedBeneficiaryShowsThatPersonsGuarantees()
        {
            var app = SignInToGuarantees();
            app.Tap(AppResources.MainGuarantees_Header_BtnLabel);
            var screen = app.Tap("Lucas DUPONT");
            Assert.Contains("<Lucas DUPONT>", screen);
            Assert.Contains("<Optique · 150>", screen);
            Assert.DoesNotContain("Hospitalisation", screen);
        }

        [Fact]
        public void ChangedCardIsShownOnGuaranteesPractitionerAndInsurer()
        {
            var app = SignInToGuarantees();
            var screen = app.Tap(AppResources.MainPage_NavBar_Card);
            Assert.Contains("popup YearSelectionPopup", screen);
            Assert.Contains("- 2025 · Carte valable du 01/01/2025 au 31/12/2025", screen);
            Assert.Contains("- 2026 · Carte valable du 01/01/2026 au 31/12/2026", screen);
            screen = app.Tap("2025");
            Assert.DoesNotContain("popup", screen);
            Assert.Contains("Début de validité : 01/01/2025", screen);
            app.Tap(AppResources.MainPage_NavBar_Insurance);
            var insurer = ((MainInsuranceView)app.CurrentPage).ViewModel;
            Assert.Equal(2025, insurer.CurrentCard.Year);
            Assert.Same(insurer.MainViewModel.Manager, insurer.Manager);
            app.Tap("Mes droits");
            Assert.Contains("Valable du 01/01/2025 au 31/12/2025", app.Tap(AppResources.MainPage_NavBar_Practitioner));
        }

        [Fact]
        public void PractitionerCardShowsDatamatrixAtFullBrightnessUntilLeft()
        {
            var app = SignInToMainPage();
            var screen = app.Tap(AppResources.MainPage_NavBar_Practitioner);
            Assert.Contains("N° adhérent : REN-100245", screen);
            Assert.Contains("[" + AppResources.MainPage_NavBar_Card + "]", screen);
            Assert.NotNull(((MainPractitionerView)app.CurrentPage).ViewModel.DatamatrixImage);
            Assert.Equal(1f, Brightness);
            app.Tap(AppResources.MainPage_NavBar_Insurance);
            Assert.Equal(Android.Views.WindowManagerLayoutParams.BrightnessOverrideNone, Brightness);
        }

        [Fact]
        public void InsurerContactCallsAndMailsTheManager()
        {
            var app = SignInToMainPage();
            app.Tap(AppResources.MainPage_NavBar_Insurance);
            Assert.Contains("log: dialer: 01 44 55 66 77", app.Tap("01 44 55 66 77"));
            Assert.Contains("log: mail: to=contact@renvefen.example", app.Tap("contact@renvefen.example"));
        }

        /// <summary>The sendCarteTP body the server kept with this e-mail.</summary>
        JObject Received(string email)
        {
            for (var clock = Stopwatch.StartNew(); clock.Elapsed < TimeSpan.FromSeconds(10); Thread.Sleep(50))
            {
                string[] lines;
                lock (server.Output) lines = server.Output.ToArray();
                var found = lines.Where(l => l.StartsWith("{\"demande\":\"TP-")).Select(l => (JObject)JObject.Parse(l)["recu"]).FirstOrDefault(r => (string)r["email_PS"] == email);
                if (found != null)
                    return found;
            }
            throw new Xunit.Sdk.XunitException("no sendCarteTP for " + email);
        }

        [Fact]
        public void ShareRightsSendsTheCardToAPickedProfessional()
        {
            var app = SignInToGuarantees();
            app.Tap(AppResources.MainGuarantees_Header_Share);
            app.WaitFor("MARTIN Claire");
            Assert.Contains("c.m*****@medecin.example", app.Tap("MARTIN Claire"));
            app.Tap(AppResources.ShareRights_sendBtn);
            app.WaitFor("Voulez-vous envoyer vos droits Tiers-payant à c.m*****@medecin.example ?");
            app.Tap(AppResources.OK);
            app.WaitFor(AppResources.ShareRights_SendCardTP_OK);
            var body = Received("c.martin@medecin.example");
            Assert.Equal("REN-100245", (string)body["numero_adherent"]);
            Assert.Equal("180057511234580", (string)body["insee"]);
        }

        [Fact]
        public void ShareRightsRefusesAMalformedAddressAndTellsOfAProfessionalWithoutOne()
        {
            var app = SignInToGuarantees();
            app.Tap(AppResources.MainGuarantees_Header_Share);
            app.WaitFor("Hôpital Saint-Antoine");
            app.Type("searchBar", "dr.martin@");
            app.Tap(AppResources.ShareRights_sendBtn);
            app.WaitFor(AppResources.ShareRights_SendCardTP_Popup_BadFormatEmail);
            app.Tap("Ok");
            app.Tap("Hôpital Saint-Antoine");
            app.WaitFor("Aucune adresse mail n'est disponible pour ce professionnel de santé");
        }
    }
}
