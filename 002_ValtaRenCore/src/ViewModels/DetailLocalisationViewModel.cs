/*
 * Holds the selected map pin and the flags that enable the call, route, add, share and
 * care-coverage actions for it. PECEnable raises change notifications; the other four flags are
 * plain properties.
 */
using ValtaRen.Core.Controls;

namespace ValtaRen.Core.ViewModels
{
    public class DetailLocalisationViewModel : BaseViewModel
    {
        public RenvefenPin _currentPin;
        public RenvefenPin CurrentPin
        {
            get { return _currentPin; }
            set
            {
                _currentPin = value;
                RaisePropertyChanged("CurrentPin");
            }
        }

        public bool AppelerEnable { get; set; }
        public bool ItineraireEnable { get; set; }
        public bool AjouterEnable { get; set; }
        public bool PartagerEnable { get; set; }

        bool _pECEnable;
        public bool PECEnable
        {
            get { return _pECEnable; }
            set
            {
                _pECEnable = value;
                RaisePropertyChanged("PECEnable");
            }
        }

        public MainLocalisationViewModel MainLocalisationViewModel { get; set; }

        public DetailLocalisationViewModel(MainLocalisationViewModel mainLocalisationViewModel)
        {
            MainLocalisationViewModel = mainLocalisationViewModel;
            InitView();
        }

        /// <summary>
        /// Fills the flags only when CurrentPin is set. It runs in the constructor before any pin
        /// is assigned, so a caller that sets CurrentPin later must call it again.
        /// </summary>
        public void InitView()
        {
            if (CurrentPin != null)
            {
                AppelerEnable = CurrentPin.ExisteNumTelephone;
                ItineraireEnable = CurrentPin.ExisteCoordonnees();
                AjouterEnable = true;
                PartagerEnable = true;
                // The Id must be digits only, with a zero in third place. For example, "750123"
                // matches, while "751234" fails because its third character is 1. The hospital
                // feature must also be enabled.
                PECEnable = MainLocalisationViewModel.MainViewModel.IsHospitalEnabled && (System.Text.RegularExpressions.Regex.IsMatch(CurrentPin.Id, @"^\d{2}0\d*$"));
            }
        }
    }
}
