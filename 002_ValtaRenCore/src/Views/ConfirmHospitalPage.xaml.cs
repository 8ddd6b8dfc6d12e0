/*
 * Confirmation page that binds to a view model built from the shared main hospital view model and
 * its own Navigation, and records an analytics page view whenever it appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValtaRen.Core.ViewModels;

namespace ValtaRen.Core.Views
{
	public partial class ConfirmHospitalPage : ContentPage
	{
		public ConfirmHospitalPage()
		{
			InitializeComponent();

		}

		/// <summary>
		/// Chains to the parameterless constructor so the XAML controls exist before the binding
		/// context is set.
		/// </summary>
		public ConfirmHospitalPage(MainHospitalViewModel mainHospitalViewModel) : this()
		{
			viewModel = new ConfirmHospitalViewModel(mainHospitalViewModel, Navigation);
			BindingContext = viewModel;
		}

		public ConfirmHospitalViewModel viewModel { get; set; }

		protected override void OnDisappearing()
		{
			this.viewModel.MainHospitalViewModel.ResetForm = null;
			base.OnDisappearing();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Runs on every appearance, so returning to this page logs another view.
			DependencyService.Get<Analytics.IGAService>().Track_App_Page("DemandePECHospitalisation_Confirmation");
		}
	}
}
