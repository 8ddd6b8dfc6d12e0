/*
 * Lists the beneficiaries of the current card for selection. It remembers the beneficiary that was
 * current at construction, so that selecting it again is ignored. Picking a different beneficiary
 * stores it, raises the change and sends an analytics event. It does not itself write
 * CurrentBeneficiary back to MainGuaranteesViewModel.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Model;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
    public class BeneficiaryListViewModel : BaseViewModel
    {
        #region class members
        Beneficiary lastBenefSelected;
        Beneficiary _selectedBeneficiary;
        MainGuaranteesViewModel _mainViewModel;
        ObservableCollection<Beneficiary> _listBeneficiary;
        /// <summary>
        /// A fixed, read-only background file name.
        /// </summary>
        public string Image { get => _image; }
        string _image = "background.png";
        #endregion

        #region constructors
        public BeneficiaryListViewModel(MainGuaranteesViewModel guaranteesViewModel)
        {
            MainViewModel = guaranteesViewModel;
            // Garder en mémoire l'assuré sélectionné actuellement, au cas où l'ancien (encore affiché à l'écran) serait sélectionné de nouveau
            lastBenefSelected = guaranteesViewModel.CurrentBeneficiary;
            // A copied snapshot of the card's beneficiaries, so items added to the card's
            // collection afterwards do not show up here.
            ListBeneficiary = new ObservableCollection<Beneficiary>(guaranteesViewModel.MainViewModel.CurrentCard.Beneficiaries.ToList());
        }
        #endregion

        #region getters / setters
        public MainGuaranteesViewModel MainViewModel
        {
            get => _mainViewModel;
            set
            {
                _mainViewModel = value;
                RaisePropertyChanged("MainViewModel");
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
                // A null value, such as a cleared list selection, is ignored and the previous
                // selection is kept. lastBenefSelected is only set in the constructor, so picking
                // the same other beneficiary twice sends the event twice.
                if (value != null && lastBenefSelected != value)
                {
                    _selectedBeneficiary = value;
                    RaisePropertyChanged("SelectedBeneficiary");

                    // Envoi un evenement Google Analytics : Change_Bene
                    DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_BUTTON, GAConstantes.EVENT_ACTION_CHANGEBENE, null);
                }
            }
        }
        #endregion
    }
}
