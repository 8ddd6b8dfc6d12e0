/*
 * Shows the confirmation step of a refund request. The constructor wraps the request in a
 * ConfirmAskForRefundViewModel, binds the page to it, and each appearance logs a page view to
 * analytics.
 */
using ValtaRen.Core.Analytics;
using ValtaRen.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmAskForRefundPage : ContentPage
    {
        public ConfirmAskForRefundPage(MainViewModel mainViewModel, Model.AskForRefund askForRefund)
        {
            InitializeComponent();

            ViewModel = new ConfirmAskForRefundViewModel(mainViewModel, Navigation, askForRefund);

            // XAML bindings resolve against this view model, so it must exist before assignment.
            BindingContext = ViewModel;
        }

        public ConfirmAskForRefundViewModel ViewModel { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing fires again when the page becomes visible again, so one visit can be
            // logged more than once.
            DependencyService.Get<IGAService>().Track_App_Page("DemandeRemboursement_Confirmation");
        }
    }
}
