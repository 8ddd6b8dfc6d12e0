/*
 * Popup page that lists the main view model's cards; picking one makes it the current card, asks
 * the practitioner, guarantees and insurance view models to refresh, and closes the popup.
 */
using ValtaRen.Core.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;

namespace ValtaRen.Core.Views
{
    public partial class YearSelectionPopup : PopupPage
    {
        MainViewModel _mainViewModel;

        public YearSelectionPopup (MainViewModel mainViewModel)
        {
            InitializeComponent();

            MainViewModel = mainViewModel;

            // The list is filled once, here at construction, from the view model's Cards.
            listView.Items = MainViewModel.Cards;
        }

        public MainViewModel MainViewModel { get => _mainViewModel; set => _mainViewModel = value; }

        async void OnClose(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }

        async void OnItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // The cast uses as, so a selection that is not a Card passes null.
            MainViewModel.UpdateCurrentCard(e.SelectedItem as Model.Card);
            MainViewModel.PractitionerView.ViewModel.UpdateCurrentCard();
            MainViewModel.GuaranteesView.ViewModel.UpdateCard();
            MainViewModel.InsuranceView.ViewModel.UpdateCurrentCard();
            // The popup closes only after every refresh call has returned.
            await Navigation.PopPopupAsync();
        }
    }
}
