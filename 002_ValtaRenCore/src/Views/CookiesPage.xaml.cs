/*
 * Code-behind for a Xamarin.Forms page that creates its own view model, binds the page to it, and
 * copies each toggle of the Firebase cookies switch into it.
 */
using ValtaRen.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CookiesPage : ContentPage
    {
        private CookiesViewModel _viewModel;
        public CookiesViewModel ViewModel { get => _viewModel; set => _viewModel = value; }
        
        public CookiesPage()
        {
            InitializeComponent();

            ViewModel = new CookiesViewModel();
            // Assigning ViewModel later does not update BindingContext, so the bindings keep using
            // this instance.
            BindingContext = ViewModel;
        }

        private void FirebaseCookiesEnabled_Changed(object sender, ToggledEventArgs e)
        {
            // e.Value is the switch's new on/off state.
            ViewModel.FirebaseCookiesEnabled = e.Value;
        }
    }
}
