/*
 * Rights page whose two buttons push the guarantees and practitioner pages exposed by
 * MainViewModel, instead of constructing new ones, above the current page. It also records a page
 * view each time it appears.
 */
using System;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.ViewModels;
using MvvmCross.Platform;
using Xamarin.Forms;

namespace ValtaRen.Core.Views
{
    public partial class MainRightsView : BaseContentPage
    {
        public MainRightsViewModel ViewModel { get; set; }
        private MainViewModel MainViewModel;

        public MainRightsView(MainViewModel mainViewModel)
        {
            InitializeComponent();
            ViewModel = new MainRightsViewModel(mainViewModel);
            base.BindingContext = ViewModel;
            // Kept so the tap handlers can reach the page instances held by the shared view model.
            MainViewModel = mainViewModel;
        }

        private void LoadGuaranteesView(object sender, EventArgs e)
        {
            Mvx.GetSingleton<INavigationService>().ShowPageAbove(Navigation, MainViewModel.GuaranteesView);
        }

        private void LoadPractitionerView(object sender, EventArgs e)
        {
            Mvx.GetSingleton<INavigationService>().ShowPageAbove(Navigation, MainViewModel.PractitionerView);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IGAService>().Track_App_Page("MesDroits");
        }
    }
}
