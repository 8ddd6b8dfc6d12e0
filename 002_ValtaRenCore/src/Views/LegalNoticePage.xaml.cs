/*
 * Displays the legal terms in a web view whose address comes from the passed view model's user
 * info.
 */
using ValtaRen.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LegalNoticePage : ContentPage
    {
        private MainViewModel _mainViewModel;

        public LegalNoticePage(MainViewModel mainViewModel)
        {
            InitializeComponent();
            MainViewModel = mainViewModel;
            // Relies on the property assigned just above, so that assignment must come first.
            WebViewItem.Source = MainViewModel.UserInfo.UrlLegalTerms;
        }

        public MainViewModel MainViewModel
        {
            get => _mainViewModel;
            set => _mainViewModel = value;
        }
    }
}
