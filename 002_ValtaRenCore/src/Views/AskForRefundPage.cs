/*
 * Builds a refund request from user input. The constructor binds the page to a new
 * AskForRefundViewModel wrapping the shared MainViewModel. NextAskForRefund copies the entered
 * values into ViewModel.AskForRefund and pushes ConfirmAskForRefundPage with it. The picker's date
 * reaches the view model on iOS when the picker loses focus, and on every platform when the form
 * is submitted.
 */
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValtaRen.Core.Helpers;
using System.Globalization;
using MvvmCross.Platform;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AskForRefundPage : ContentPage
    {

        public AskForRefundViewModel ViewModel { get; set; }

        public AskForRefundPage(MainViewModel mainViewModel)
        {
            InitializeComponent();

            ViewModel = new AskForRefundViewModel(mainViewModel);
            BindingContext = ViewModel;
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IGAService>().Track_App_Page("DemandeRemboursement");
            // Runs every time the page appears, not only once.
            ViewModel.Initialize();
        }


        void RefundDatePicker_Unfocused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                ViewModel.SelectedCareDate = RefundDatePicker.Date;
            }
        }

        private void NextAskForRefund(object sender, System.EventArgs e)
        {
            if (ViewModel.FormulaireComplet)
            {
                ViewModel.AskForRefund.MedicalAct = ViewModel.SelectedProfession;
                ViewModel.AskForRefund.Number = ViewModel.SelectedNumber;
                // Commas become dots, so "12,50" parses with the invariant culture to 12.5; text
                // that still fails to parse throws.
                ViewModel.AskForRefund.AmountToBePaid = float.Parse(ViewModel.SelectedAmount.Replace(',', '.'), NumberStyles.Currency, CultureInfo.InvariantCulture);

                // The picker's date wins when it differs. A null SelectedCareDate compares
                // unequal, so .Value below is only read when it equals the picker's date.
                if (ViewModel.SelectedCareDate != RefundDatePicker.Date)
                    ViewModel.AskForRefund.CareDate = RefundDatePicker.Date;
                else
                    ViewModel.AskForRefund.CareDate = ViewModel.SelectedCareDate.Value;

                // Refunded is optional and is left unset when nothing was entered.
                if (ViewModel.SelectedRefunded != null)
                    ViewModel.AskForRefund.Refunded = float.Parse(ViewModel.SelectedRefunded.Replace(',', '.'), NumberStyles.Currency, CultureInfo.InvariantCulture);

                Mvx.GetSingleton<INavigationService>().ShowPageAbove(Navigation, new ConfirmAskForRefundPage(ViewModel.MainViewModel, ViewModel.AskForRefund));
            }
        }
    }
}
