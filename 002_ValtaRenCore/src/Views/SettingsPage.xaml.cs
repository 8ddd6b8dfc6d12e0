/*
 * Settings screen code-behind that builds its own SettingsViewModel as the binding context and
 * copies the fingerprint switch's toggled value into the view model's FingerprintEnabled.
 */
using ValtaRen.Core.ViewModels;
using SlideOverKit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsPage : ContentPage
	{
		private SettingsViewModel _viewModel;
		public SettingsViewModel ViewModel
		{
			get { return _viewModel; }
			set { _viewModel = value; }
		}

        public SettingsPage()
		{
			InitializeComponent();
			ViewModel = new SettingsViewModel();
			// The view model is created first so that bindings resolve against it.
			BindingContext = ViewModel;
		}

		private void FingerprintEnabled_Changed(object sender, ToggledEventArgs e)
		{
			ViewModel.FingerprintEnabled = e.Value;
		}
	}
}
