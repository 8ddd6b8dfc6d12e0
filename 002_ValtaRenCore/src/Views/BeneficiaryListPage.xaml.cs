/*
 * Lists beneficiaries in a Xamarin.Forms page and, when one is tapped, stores it as the current
 * beneficiary on the shared guarantees view model, refreshes that view and closes the page.
 * OnItemSelected depends on the constructor that takes a guarantees view model, because the
 * parameterless constructor leaves GuaranteesViewModel unset.
 */
using ValtaRen.Core.Model;
using ValtaRen.Core.ViewModels;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BeneficiaryListPage : ContentPage
    {
        public ObservableCollection<string> Items { get; set; }
        public BeneficiaryListViewModel ViewModel { get; set; }

        public BeneficiaryListPage()
        {
            InitializeComponent();
        }

        private MainGuaranteesViewModel GuaranteesViewModel { get; set; }

        public BeneficiaryListPage(MainGuaranteesViewModel guaranteesViewModel)
        {
            InitializeComponent();            
            // The list view model and this page share the same guarantees view model instance.
            ViewModel = new BeneficiaryListViewModel(guaranteesViewModel);
            BindingContext = ViewModel;
            GuaranteesViewModel = guaranteesViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return; //ItemSelected is called on deselection, which results in SelectedItem being set to null
            }

            // The cast assumes every list item is a Beneficiary.
            GuaranteesViewModel.MainViewModel.CurrentBeneficiary = (Beneficiary)e.SelectedItem;

            // Refreshing happens after the assignment so the guarantees view shows the newly
            // chosen beneficiary.
            GuaranteesViewModel.UpdateView();

            this.ClosePage();
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

    }
}
