/*
 * Tutorial page whose XAML binds to a new CookiesViewModel; its toggle handler copies the switch
 * state into that model's FirebaseCookiesEnabled.
 */
using ValtaRen.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Platform;

namespace ValtaRen.Core.Views.TutorialView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page9 : ContentView
    {
        CookiesViewModel _viewModel;

        /// <summary>
        /// Resolved from the MvvmCross container on each access rather than stored.
        /// </summary>
        static IConfigurationSettings ConfigurationSettings => Mvx.GetSingleton<IConfigurationSettings> ();

        public CookiesViewModel ViewModel
        {
            get { return _viewModel; }
            set { _viewModel = value; }
        }

        public Page9()
        {
            InitializeComponent();
            BindingContext = this;
            ViewModel = new CookiesViewModel();
            // This last assignment wins, so XAML bindings resolve against the view model.
            BindingContext = ViewModel;
        }

        private void FirebaseCookiesEnabled_Changed(object sender, ToggledEventArgs e)
        {
            // e.Value is the toggle's new on or off state.
            ViewModel.FirebaseCookiesEnabled = e.Value;
        }
    }
}
