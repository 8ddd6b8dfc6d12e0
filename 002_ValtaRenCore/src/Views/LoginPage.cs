/*
 * Login screen that binds a LoginViewModel built from the chosen partner and chains keyboard focus
 * from the username field to the password field to the connect button. While the page is shown, it
 * listens for the view model's "LOGGED" and "GOTO_PAGE_ERROR" messages and stops listening in
 * OnDisappearing. A successful login loads data when online and fills in the partner from the
 * stored login if none was given. It then opens the tutorial or the main page, based on a stored
 * flag. Tapping the logo opens the insurance list and takes on the partner picked there.
 */
#pragma warning disable CS0108

using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ValtaRen.Core.Analytics;
using ValtaRen.Core.Database;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;
using ValtaRen.Core.ViewModels;
using SlideOverKit;

namespace ValtaRen.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
	{
        /// <summary>
        /// An expression-bodied property, so each read asks the MvvmCross singleton registry again
        /// rather than caching the instance.
        /// </summary>
        public static IConfigurationSettings ConfigurationSettings => MvvmCross.Platform.Mvx.GetSingleton<IConfigurationSettings>();
        
        public LoginViewModel ViewModel { get; set; }

        public LoginPage (Partner selectedPartner, bool isDisconnectActionFromUser = false)
        {
            InitializeComponent ();

            ViewModel = new LoginViewModel(selectedPartner, isDisconnectActionFromUser);
            BindingContext = ViewModel;

            NavigationPage.SetHasNavigationBar(this, false);

            // Each image is taken out of RelativeLayoutLogo and added back through UITools, which
            // positions it in the layout: the logo centered, the change icon on the right.
            RelativeLayoutLogo.Children.Remove(imageLogo);
            UITools.AddCenteredInRelativeLayout(RelativeLayoutLogo, imageLogo);

            RelativeLayoutLogo.Children.Remove(imageChangeLogo);
            UITools.AddToRight(RelativeLayoutLogo, imageChangeLogo);

            // Completed fires when the user confirms an entry from the keyboard, so each field
            // hands focus to the next control.
            usernameEntry.Completed += (s, e) => { passwordEntry.Focus(); };
            passwordEntry.Completed += (s, e) => { connectButton.Focus(); };
        }
        
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IGAService>().Track_App_Page("Login");
            // These subscriptions are paired with the Unsubscribe calls in OnDisappearing, so the
            // page only reacts to login results while it is on screen.
            MessagingCenter.Subscribe<LoginViewModel>(this, "LOGGED", (sender) =>
            {
                OnLoginSuccessful();
            });
            MessagingCenter.Subscribe<LoginViewModel, string>(this, "GOTO_PAGE_ERROR", (sender, errorMessage) =>
            {
                var page = new LoadingErrorPage(errorMessage);
                MvvmCross.Platform.Mvx.GetSingleton<INavigationService>().ShowPageOnSameLevel(Navigation, this, page);
            });
		}

        private async void OnLoginSuccessful()
        {
			// Refunds and practitioners are loaded before any navigation so they are stored for
			// offline use; an offline sign-in keeps the stored ones.
			if (!ViewModel.LoginService.IsLogguedOffline)
			{
				await ViewModel.LoadMyRefunds();

				await ViewModel.LoadProfessionnelsFromWS();
			}

			// The connection stays open until after navigation is started and is disposed at the
			// end of the using block.
			using (var conn = ViewModel.SQLiteService.CreateConnection())
            {
                // With no partner given, the first stored UserLogin row supplies the partner and
                // institution ids; at least one such row must exist here.
                if (ViewModel.Partner == null)
                {
                    var userLogin = conn.GetAll<UserLogin>()[0];

                    var partnerDao = new PartnerDao(conn);

                    var partner = partnerDao.GetPartner(userLogin.IdPartner, userLogin.IdInstitution);

                    ViewModel.Partner = partner;
                }

                var dbsettingsDao = new DbSettingsDao(conn);
                // The tutorial is opened with shownFromStartup true only while the stored settings
                // say it has not been shown. Otherwise the main page opens with the configured
                // partner background image.
                if (!dbsettingsDao.GetSingleton().TutorialWasShown)
                {

                    var page = new TutorialPage(ViewModel.Partner, shownFromStartup: true);
                    MvvmCross.Platform.Mvx.GetSingleton<INavigationService>().ShowPageOnSameLevel(Navigation, this, page);

                }
                else
                {
					var page = new MainPage(ViewModel.Partner, ConfigurationSettings.PartnerBackgroundImage);
					MvvmCross.Platform.Mvx.GetSingleton<INavigationService>().ShowPageOnSameLevel(Navigation, this, page);
                }

            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<LoginViewModel>(this, "LOGGED");
            MessagingCenter.Unsubscribe<LoginViewModel, string>(this, "GOTO_PAGE_ERROR");
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // When IsMB is set, tapping the logo does nothing.
            if (ConfigurationSettings.IsMB)
            {
                return;
            }

            var navigationService = MvvmCross.Platform.Mvx.Resolve<INavigationService>();
            var insuranceListPage = new InsuranceListPage(false);
            // The choice is read when the list page goes away. A null partner means nothing was
            // picked, so the current partner is kept.
            insuranceListPage.Disappearing += (s, p) => {
                if (insuranceListPage.ViewModel.Partner != null)
                {
                    // Switching to a different partner clears the typed credentials and both
                    // biometric flags, so they are not reused for the new partner.
                    if (ViewModel.Partner != insuranceListPage.ViewModel.Partner)
                    {
                        ViewModel.Login = "";
                        ViewModel.Password = "";
                        ViewModel.IsFingerprintAuthAvailable = false;
                        ViewModel.IsFaceAuthAvailable = false;
                    }

                    ViewModel.Partner = insuranceListPage.ViewModel.Partner;
                }
            };
            navigationService.ShowPageOnSameLevel(Navigation, this, insuranceListPage);
        }

        void Tutorial_Clicked(System.Object sender, System.EventArgs e)
        {
            DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_BUTTON, GAConstantes.EVENT_ACTION_TUTORIELLOGIN);
            // Unlike the other navigations, this shows the tutorial above the login page, with
            // shownFromStartup false.
            MvvmCross.Platform.Mvx.Resolve<INavigationService>().ShowPageAbove(Navigation, new TutorialPage(ViewModel.Partner, shownFromStartup: false));
        }
    }
}
