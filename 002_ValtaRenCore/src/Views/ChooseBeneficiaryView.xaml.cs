/*
 * Lets the user pick a beneficiary from a list bound to a ChooseBeneficiaryViewModel, then opens a
 * page fixed at construction. Both full constructors build that view model from the shared
 * MainViewModel and a title, passed in or taken from the next page. Navigation goes through the
 * INavigationService singleton resolved from the MvvmCross container. Each time the page reappears
 * the selection is cleared, so the same entry can be chosen again.
 */
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.ViewModels;
using MvvmCross.Platform;
using Xamarin.Forms;
using Acr.UserDialogs;
using System;

namespace ValtaRen.Core.Views
{
    public partial class ChooseBeneficiaryView : BaseContentPage
    {
        private MainViewModel MainViewModel;

        public ChooseBeneficiaryViewModel ViewModel { get; set; }

        public ContentPage NextPage { get; set; }

        public ChooseBeneficiaryView()
        {
            InitializeComponent();
        }

        public ChooseBeneficiaryView(MainViewModel mainViewModel, ContentPage nextPage, string nextPageTitle) : this()
        {
            MainViewModel = mainViewModel;

            ViewModel = new ChooseBeneficiaryViewModel(mainViewModel, nextPageTitle);
            BindingContext = ViewModel;

            NextPage = nextPage;
        }

        /// <summary>
        /// This overload takes the title from the next page itself.
        /// </summary>
        public ChooseBeneficiaryView(MainViewModel mainViewModel, ContentPage nextPage) : this()
        {
            MainViewModel = mainViewModel;

            // Reads nextPage.Title, so nextPage must not be null for this overload.
            ViewModel = new ChooseBeneficiaryViewModel(mainViewModel, nextPage.Title);
            BindingContext = ViewModel;

            NextPage = nextPage;
        }

        public void OnItemSelected(object sender, EventArgs e)
        {
            var listView = sender as ListView;

            // Clearing the selection in OnAppearing arrives here with SelectedItem null and is
            // skipped, so it does not navigate.
            if (listView != null && listView.SelectedItem != null)
            {
                try
                {
                    // The selected item itself is not passed on; the next page is the one given to
                    // the constructor.
                    Mvx.GetSingleton<INavigationService>().ShowPageAbove(Navigation, NextPage);
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Deselect Item
            if (beneficiariesListView != null)
            {
                beneficiariesListView.SelectedItem = null;
            }
        }
    }
}
