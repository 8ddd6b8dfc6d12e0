/*
 * Shows the insurance screen, bound to a MainInsuranceViewModel that wraps the shared
 * MainViewModel. On each appearance it sets the shared navigation-bar title and reports a page
 * view to the analytics service.
 */
using ValtaRen.Core.Analytics;
using ValtaRen.Core.ViewModels;
using ValtaRen.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainInsuranceView : BaseContentPage
    {
        private MainInsuranceViewModel _viewModel;
        public MainInsuranceViewModel ViewModel
        {
            get => _viewModel;
            set => _viewModel = value;
        }

        public MainInsuranceView()
        {
            InitializeComponent();

        }

        public MainInsuranceView(MainViewModel mainViewModel) : this()
        {
            this.ViewModel = new MainInsuranceViewModel(mainViewModel);
            this.BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            // The title lives on the shared MainViewModel, so each tab page sets it when it
            // appears.
            ViewModel.MainViewModel.Title = AppResources.MainPage_NavBar_Insurance;
            DependencyService.Get<IGAService>().Track_App_Page("MaMutuelle");

        }
    }
}
