/*
 * Lists insurance partners and reloads them each time the page appears. Picking a partner stores
 * it on the view model, closes the start page if the list came from startup, and replaces this
 * page with a redirect or login page for that partner.
 */
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.ViewModels;
using MvvmCross.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceListPage : ContentPage
    {
        public InsuranceListViewModel ViewModel { get; set; }

        public InsuranceListPage(bool shownFromStartup)
        {
            InitializeComponent();
            // Kept on the view model so the selection handler knows whether to message the start
            // page.
            ViewModel = new InsuranceListViewModel(shownFromStartup);
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.LoadData();
        }

        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection can raise this event with a null item; returning here avoids
            // a null cast and navigation.
            if (e.SelectedItem == null)
            {
                return;
            }

            ViewModel.Partner = (Partner)e.SelectedItem;

            var navigationService = Mvx.GetSingleton<INavigationService>();

            if (ViewModel.ShownFromStartup)
            {
                MessagingCenter.Send(this, "CloseStartPage");
            }

            // The listed partner or institution IDs get the redirect page; all other partners get
            // the login page.
            if (ViewModel.Partner.IdPartner == "AP2" || ViewModel.Partner.IdPartner == "BTP" || ViewModel.Partner.IdInstitution == "980104"
                                                     || ViewModel.Partner.IdInstitution == "980111" || ViewModel.Partner.IdInstitution == "980112"
                                                     || ViewModel.Partner.IdInstitution == "980113" || ViewModel.Partner.IdInstitution == "980113"
                                                     || ViewModel.Partner.IdInstitution == "980500")
            {
                navigationService.ShowPageOnSameLevel(Navigation, this, new RedirectPage(ViewModel.Partner, false));
            }
            else
            {
                navigationService.ShowPageOnSameLevel(Navigation, this, new LoginPage(ViewModel.Partner, false));
            }
        }
    }
}
