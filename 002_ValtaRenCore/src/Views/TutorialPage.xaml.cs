/*
 * Shows a tutorial bound to a view model and, while the page is visible, responds to two messages
 * from that view model. One message opens the main page by replacing this page at the same
 * navigation level. If the view model has no partner, that partner is first loaded from the stored
 * login. The other message closes the page. Subscriptions are added in OnAppearing and removed in
 * OnDisappearing, so handlers do not pile up across repeated appearances.
 */
using ValtaRen.Core.ViewModels;
using ValtaRen.Core.Security.Data;
using Xamarin.Forms;

using ValtaRen.Core.Analytics;
using ValtaRen.Core.Interfaces;
using MvvmCross.Platform;
using ValtaRen.Core.Model;
using ValtaRen.Core.Database;

namespace ValtaRen.Core.Views
{
    public partial class TutorialPage : ContentPage
    {
        public TutorialViewModel ViewModel { get; set; }

        /// <summary>
        /// Read from the container on every access, not cached; its only use here is the background
        /// image passed to the main page.
        /// </summary>
        public static IConfigurationSettings ConfigurationSettings { get => Mvx.GetSingleton<IConfigurationSettings>(); }

        public TutorialPage(Partner selectedPartner, bool shownFromStartup)
        {
            InitializeComponent();
            // This single instance is both the binding context for the XAML and the target of the
            // message handlers below.
            ViewModel = new TutorialViewModel(shownFromStartup, selectedPartner);
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            INavigationService navigationService = Mvx.Resolve<INavigationService>();

            /**************GO TO HOME PAGE******************/
            MessagingCenter.Subscribe<TutorialViewModel>(this, "GOTO_PAGE_MAIN", (sender) =>
            {
                using (SQLiteConnectionSecure db = ViewModel.SQLiteService.CreateConnection())
                {
                    if (ViewModel.Partner == null)
                    {
                        // Assumes at least one stored login row; its partner and institution ids
                        // locate the partner to show.
                        UserLogin log = db.GetAll<UserLogin>()[0];
                        PartnerDao pDao = new PartnerDao(db);

                        Partner partner = pDao.GetPartner(log.IdPartner, log.IdInstitution);
                        ViewModel.Partner = partner;
                    }
                }

                MainPage mainPage = new MainPage(ViewModel.Partner, ConfigurationSettings.PartnerBackgroundImage);

                Mvx.GetSingleton<INavigationService>()
                .ShowPageOnSameLevel(Navigation, this, mainPage);

            });

            /**************CLOSE PAGE TUTORIAL WHEN CLICK ON CONNECTION BUTTON******************/
            MessagingCenter.Subscribe<TutorialViewModel>(this, "GOTO_BACK", (sender) =>
            {

                // When we come from startup page close this page
                navigationService.ClosePage(Navigation, this);

                // Show navigation bar on iOS platform
                if (Device.RuntimePlatform == Device.iOS)
                {
                    NavigationPage.SetHasNavigationBar(this, true);
                }
            });

            DependencyService.Get<IGAService>().Track_App_Page("Tutoriel");

        }

        protected override void OnDisappearing()
        {
            // Matches each Subscribe in OnAppearing, so the next appearance registers each handler
            // exactly once.
            MessagingCenter.Unsubscribe<TutorialViewModel>(this, "GOTO_PAGE_MAIN");
            MessagingCenter.Unsubscribe<TutorialViewModel>(this, "GOTO_BACK");

            base.OnDisappearing();
        }
    }

}
