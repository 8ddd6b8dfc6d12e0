/*
 * Lets the user pick a beneficiary from the main view model's current card before moving to a page
 * whose title is held in NextPageTitle. Picking a beneficiary other than
 * MainViewModel.CurrentBeneficiary writes it straight back to MainViewModel, where
 * AskForRefundViewModel.Initialize reads it. Only the constructor that takes a title fills
 * ListBeneficiary; the other two leave it null.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using Acr.UserDialogs;
using ValtaRen.Core.Views;

namespace ValtaRen.Core.ViewModels
{
    public class ChooseBeneficiaryViewModel: BaseViewModel
    {
        #region class members
        MainViewModel _mainViewModel;
        string _nextPageTitle;
        ObservableCollection<Beneficiary> _listBeneficiary;
        Beneficiary _selectedBeneficiary;

        #endregion

        #region constructors
        /// <summary>
        /// Leaves MainViewModel, NextPageTitle and ListBeneficiary unset.
        /// </summary>
        public ChooseBeneficiaryViewModel()
        {
        }

        public ChooseBeneficiaryViewModel(MainViewModel mainViewModel)
        {
            MainViewModel = mainViewModel;
        }

        /// <summary>
        /// Chains to the one-argument constructor first so that MainViewModel is set before
        /// CurrentCard is read below.
        /// </summary>
        public ChooseBeneficiaryViewModel(MainViewModel mainViewModel, string nextPageTitle):this(mainViewModel)
        {
            NextPageTitle = nextPageTitle;
            // Copies the card's beneficiaries into a new collection, so later changes to the
            // card's collection are not reflected here.
            ListBeneficiary = new ObservableCollection<Beneficiary>(MainViewModel.CurrentCard.Beneficiaries.ToList());
        }
        #endregion

        #region getters / setters
        public MainViewModel MainViewModel
        {
            get => _mainViewModel;
            set
            {
                _mainViewModel = value;
                RaisePropertyChanged("MainViewModel");
            }
        }
        public string NextPageTitle
        {
            get => _nextPageTitle;
            set
            {
                _nextPageTitle = value;
                RaisePropertyChanged("NextPageTitle");
            }
        }
        public ObservableCollection<Beneficiary> ListBeneficiary
        {
            get => _listBeneficiary;
            set
            {
                // Assigning the same instance again raises nothing.
                if (_listBeneficiary != value)
                {
                    _listBeneficiary = value;
                    RaisePropertyChanged(() => ListBeneficiary);
                }
            }
            
        }
        public Beneficiary SelectedBeneficiary
        {
            get => _selectedBeneficiary;
            set
            {
                // Reselecting the current beneficiary does nothing.
                if (value != null && MainViewModel.CurrentBeneficiary != value)
                {
                    _selectedBeneficiary = value;
                    // The shared CurrentBeneficiary is updated before the change is raised, so
                    // handlers already see the new beneficiary on MainViewModel.
                    MainViewModel.CurrentBeneficiary = SelectedBeneficiary;
                    RaisePropertyChanged("SelectedBeneficiary");
                }
            }
        }
        #endregion
    }
}
