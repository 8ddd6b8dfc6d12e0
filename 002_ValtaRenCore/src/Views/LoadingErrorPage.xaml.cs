/*
 * Shows a loading error message through its own view model and offers a return to a new loading
 * page.
 */
using ValtaRen.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingErrorPage : ContentPage
    {
        public LoadingErrorViewModel ViewModel { get; set; }

        public LoadingErrorPage(string errorMessage)
        {
            InitializeComponent();
            ViewModel = new LoadingErrorViewModel(errorMessage);
            BindingContext = ViewModel;
        }

        private async void ReturnClick(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new LoadingPage());
            // Removed after the push so the error page leaves the navigation stack.
            Navigation.RemovePage(this);
        }
    }
}
