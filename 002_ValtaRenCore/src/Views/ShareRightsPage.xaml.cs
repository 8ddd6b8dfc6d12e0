/*
 * Code-behind for picking a health professional to share rights with. It wraps the guarantees view
 * model and the current card in a ShareRightsViewModel. When a list row is tapped, it stores the
 * choice and passes the professional's email on, or clears the choice and warns the member if
 * there is none.
 */
using System;
using System.Threading.Tasks;
using ValtaRen.Core.Model;
using ValtaRen.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
	public partial class ShareRightsPage : BaseContentPage
	{
		private ShareRightsViewModel _viewModel;

		public ShareRightsViewModel ViewModel
		{
			get { return _viewModel; }
			set { _viewModel = value; }
		}

		public ShareRightsPage(MainGuaranteesViewModel guaranteesViewModel, Card currentCard)
		{
			InitializeComponent();
			ViewModel = new ShareRightsViewModel(guaranteesViewModel, currentCard);
			BindingContext = ViewModel;
		}

		public void OnHPSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the list's SelectedItem below can raise this event again with null, and
			// this return ends that second pass.
			if (e.SelectedItem == null)
				return;

			HealthProfessionnal selected = (HealthProfessionnal)e.SelectedItem;
			ViewModel.SelectedPS = e.SelectedItem as HealthProfessionnal;

			((ListView)sender).SelectedItem = null;

			// Si l'adresse mail existe
			if (!String.IsNullOrEmpty(selected.Email))
			{
				searchBar.Text = selected.Email;
				ViewModel.ManageAutomaticEntry(selected.Email);
			}
			else
			{
				ViewModel.CleanEmailChoice();
				// The alert is not awaited, so this handler returns without waiting for the member to
				// dismiss it.
				Device.BeginInvokeOnMainThread(() => DisplayAlert("Email non renseigné", "Aucune adresse mail n'est disponible pour ce professionnel de santé", "Ok"));
			}
		}
       
		/// <summary>
		/// Each time the page appears, it runs the view model's loading step; being async void, the
		/// page shows before that step finishes.
		/// </summary>
		protected override async void OnAppearing()
		{
			await ViewModel.OnAppearing();
		}

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
    }

}
