/*
 * Shows a practitioner page bound to a MainPractitionerViewModel built from the shared
 * MainViewModel. While it is visible, screen brightness is forced to full and a page view is
 * recorded; automatic brightness is restored when the page disappears.
 */
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.ViewModels;
using ValtaRen.Core.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{ 
    public partial class MainPractitionerView : BaseContentPage
    {
        public MainPractitionerViewModel ViewModel
        {
            get { return this._viewModel; }
            set { this._viewModel = value; }
        }
        MainPractitionerViewModel _viewModel;

        public MainPractitionerView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Chains to the parameterless constructor first, so the XAML controls exist before the
        /// view model is created and set as binding context.
        /// </summary>
        public MainPractitionerView(MainViewModel mainViewModel) : this()
        {
            ViewModel = new MainPractitionerViewModel(mainViewModel);
            base.BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            App.ScreenBrightness.ChangeBrightness(1);
            DependencyService.Get<IGAService>().Track_App_Page("MonPraticien");
        }

        protected override void OnDisappearing()
        {
            App.ScreenBrightness.BackToAuto();
        }
    }
}
