/*
 * Startup screen that waits for its view model to say which page comes next, then navigates there.
 * Each time it appears, it subscribes to view-model messages for the login, start and error pages.
 * It then either starts a background partner load or asks the view model for the next page
 * directly, depending on a configuration flag.
 */
using System.Threading.Tasks;
using ValtaRen.Core.ViewModels;
using Xamarin.Forms;
using Acr.UserDialogs;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Database;
using ValtaRen.Core.Security.Data;
using MvvmCross.Platform;
using MvvmCross.Forms.Core;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : MvxContentPage
    {
        public static IConfigurationSettings ConfigurationSettings => Mvx.GetSingleton<IConfigurationSettings>();

        public LoadingViewModel LoadingViewModel { get; set; }

        public LoadingPage()
        {
            InitializeComponent();
            LoadingViewModel = new LoadingViewModel();
            // The XAML binds to the same view-model instance that the page later calls.
            BindingContext = LoadingViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Pass from loading to login page
            MessagingCenter.Subscribe<LoadingViewModel, Model.UserLogin>(this, "GOTO_PAGE_LOGIN", (sender, userLogin) =>
            {
                Model.Partner partner;
                // The using block closes the secure connection before the login page is built. The
                // partner is looked up by the partner and institution ids carried in the message.
                using (SQLiteConnectionSecure db = Mvx.Resolve<ISQLiteService>().CreateConnection())
                {
                    PartnerDao partnerDao = new PartnerDao(db);
                    partner = partnerDao.GetPartner(userLogin.IdPartner, userLogin.IdInstitution);
                }

                LoginPage loginPage = new LoginPage(partner, false);

                Mvx.GetSingleton<INavigationService>().ShowPageOnSameLevel(Navigation, this, loginPage);
            });

            // Pass from loading to start page
            MessagingCenter.Subscribe<LoadingViewModel>(this, "GOTO_PAGE_START", (sender) =>
            {
                InsuranceStartPage insuranceStartPage = new InsuranceStartPage();

                Mvx.GetSingleton<INavigationService>().ShowPageOnSameLevel(Navigation, this, insuranceStartPage);
            });

            MessagingCenter.Subscribe<LoadingViewModel, string>(this, "GOTO_PAGE_ERROR", (sender, errorMessage) =>
            {
                Mvx.GetSingleton<INavigationService>().ShowPageOnSameLevel(Navigation, this, new LoadingErrorPage(errorMessage));
            });

            // The subscriptions above are registered first, so a message sent during the load, or
            // by ShowNextPage, is not missed.
            if (!ConfigurationSettings.IsMB)
            {
                // The discard drops the task, so OnAppearing returns at once and the result
                // arrives later as a message.
                _ = Task.Run(async () =>
                {
                    await LoadingViewModel.LoadPartnersFromWS();
                });
            }
            else
            {
                LoadingViewModel.ShowNextPage();
            }
        }

        protected override void OnDisappearing()
        {
            // OnAppearing subscribes again on every appearance, so without these calls handlers
            // would pile up and navigate more than once.
            MessagingCenter.Unsubscribe<LoadingViewModel, Model.UserLogin>(this, "GOTO_PAGE_LOGIN");
            MessagingCenter.Unsubscribe<LoadingViewModel>(this, "GOTO_PAGE_START");
            MessagingCenter.Unsubscribe<LoadingViewModel>(this, "GOTO_PAGE_TUTORIAL");
            MessagingCenter.Unsubscribe<LoadingViewModel, string>(this, "GOTO_PAGE_ERROR");

            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            Mvx.GetSingleton<INavigationService>().ClosePage(Navigation, this);
            // Returning true marks the back press as handled, so closing goes only through the
            // navigation service.
            return true;
        }
    }
}
