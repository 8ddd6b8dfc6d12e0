/*
 * Offers refund and hospital procedures, each opened as a further page above this one through the
 * navigation service singleton. The MainViewModel passed in is both wrapped by this page's view
 * model and kept in a field for building the next pages.
 */
using System;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Resources;
using ValtaRen.Core.ViewModels;
using ValtaRen.Core.Views;
using MvvmCross.Platform;
using Xamarin.Forms;

namespace ValtaRen.Core.Views
{
    public partial class MainProceduresView : BaseContentPage
    {
        public MainProceduresViewModel ViewModel { get; set; }
        private MainViewModel MainViewModel;

        public MainProceduresView(MainViewModel mainViewModel)
        {
            InitializeComponent();
            ViewModel = new MainProceduresViewModel(mainViewModel);
            base.BindingContext = ViewModel;
            MainViewModel = mainViewModel;
        }

        /// <summary>
        /// HasRefundOption takes priority and opens the refund list. Only when it is not true and
        /// HasAskForRefundOption is true does a beneficiary chooser wrapping a new AskForRefundPage
        /// open. A null flag counts as not true, so if neither flag is true the tap does nothing.
        /// </summary>
        private void LoadRefundView(object sender, EventArgs e)
        {
            if (ViewModel.MainViewModel.Partner.HasRefundOption == true)
            {
                Mvx.GetSingleton<INavigationService>().ShowPageAbove(Navigation, new MainRefundView(MainViewModel));
            }
            else if (ViewModel.MainViewModel.Partner.HasAskForRefundOption == true)
            {
                Mvx.GetSingleton<INavigationService>().ShowPageAbove(Navigation, new ChooseBeneficiaryView(ViewModel.MainViewModel, new AskForRefundPage(ViewModel.MainViewModel), AppResources.AskForRefundPage_Title));
            }
        }

        private void LoadHospitalView(object sender, EventArgs e)
        {
            DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_BUTTON, GAConstantes.EVENT_ACTION_PECHOSPITALIZATION);
            // The hospital page is not created here: the instance exposed by
            // MainViewModel.HospitalView is handed to a beneficiary chooser titled with the
            // hospital nav-bar label.
            Mvx.GetSingleton<INavigationService>().ShowPageAbove(Navigation, new ChooseBeneficiaryView(MainViewModel, this.MainViewModel.HospitalView, AppResources.MainPage_NavBar_Hospital));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IGAService>().Track_App_Page("MesDemarches");
        }
    }
}
