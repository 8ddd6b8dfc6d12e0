/*
 * Shows the guarantees screen, bound to a MainGuaranteesViewModel built from the shared
 * MainViewModel and this page's Navigation. Each time the page appears, the view model checks
 * offline mode, and when the page disappears it closes the offline dialog. Tapping a guarantee
 * expands its cell and scrolls the page down. Changing the beneficiary opens a list page that
 * shares this page's view model.
 */
using System;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Template;
using ValtaRen.Core.ViewModels;
using MvvmCross.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainGuaranteesView : BaseContentPage
    {
        public MainGuaranteesViewModel ViewModel { get; set; }
        public MainGuaranteesView()
        {
            InitializeComponent();
        }

        public MainGuaranteesView(MainViewModel mainViewModel)
        {
            InitializeComponent();
            //Binding
            ViewModel = new MainGuaranteesViewModel(mainViewModel, this.Navigation);
            BindingContext = ViewModel;
            // On Android the search bar is given a fixed height of 40.
            if (Xamarin.Forms.Device.RuntimePlatform== "Android")
            {
                searchBar.HeightRequest = 40;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsOfflineMode();
        }

        protected override void OnDisappearing()
        {

            ViewModel.CloseOfflineDialog();
        }

        public async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return; // has been set to null, do not 'process' tapped event
            }
            // Assumes every list item is a GuaranteeBindable; any other item type makes this cast
            // throw.
            var selectedGuarantee = (GuaranteeBindable)e.SelectedItem;

            ViewModel.ExpandGarantyCell(selectedGuarantee);

            // Assumes the accordion sits directly inside a ScrollView.
            ScrollView scv = this.Accordion.Parent as ScrollView;
            // Scrolls, with animation, 50 units below the current offset, e.g. from 120 to 170, so
            // the expanded cell comes into view.
            await scv.ScrollToAsync(0, scv.ScrollY + 50, true);
        }

        public void ChangeBeneficiary(object sender, EventArgs args)
        {
           var navigationService = Mvx.GetSingleton<INavigationService>();
            // The beneficiary page gets this same view model instance, so a choice made there is
            // seen here.
            navigationService.ShowPageAbove(this.Navigation, new BeneficiaryListPage(this.ViewModel));

        }
    }
}
