/*
 * Lists recent refunds through a MainRefundViewModel that receives this page's Navigation and is
 * loaded during construction. A button leads to a refund request for a chosen beneficiary, and
 * each appearance records a page view.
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
    public partial class MainRefundView : BaseContentPage
    {
        public MainRefundViewModel ViewModel { get; set; }
        private MainViewModel MainViewModel;

        public MainRefundView()
        {
            InitializeComponent();
        }
        
        public MainRefundView(MainViewModel mainViewModel)
        {
            InitializeComponent();
            ViewModel = new MainRefundViewModel(mainViewModel, Navigation);
            // LoadData is called before the binding context is assigned, so bindings attach only
            // after that call returns.
            ViewModel.LoadData();
            MainViewModel = mainViewModel;
            base.BindingContext = ViewModel;
        }

        private void AskForRefundEvent(object sender, EventArgs e)
        {
            DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_BUTTON, GAConstantes.EVENT_ACTION_ASKFORREFUND);
            // Each tap builds a fresh AskForRefundPage and wraps it in a beneficiary chooser under
            // the request page title.
            Mvx.GetSingleton<INavigationService>().ShowPageAbove(Navigation, new ChooseBeneficiaryView(MainViewModel, new AskForRefundPage(MainViewModel), AppResources.AskForRefundPage_Title));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IGAService>().Track_App_Page("DerniersRemboursements");
        }
    }
}
