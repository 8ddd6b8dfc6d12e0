/*
 * Presents the current card, partner and manager held by a MainViewModel for an insurance contact
 * view, with commands that call or mail the manager through MainViewModel. The three objects are
 * copied when the view model is constructed and again in UpdateCurrentCard, and their setters
 * raise change notifications for the properties derived from them.
 */
using System.Windows.Input;
using ValtaRen.Core.Helpers;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
    public class MainInsuranceViewModel : BaseViewModel
    {
        private MainViewModel _mainViewModel;
        private Model.Card _currentCard;
        private Model.Partner _partner;
        private Model.Manager _manager;
        public static IConfigurationSettings ConfigurationSettings => MvvmCross.Platform.Mvx.GetSingleton<IConfigurationSettings>();

        public MainInsuranceViewModel()
        {
            // The commands are created in the parameterless constructor, which the other
            // constructor chains to, so both constructors set them.
            CallCommand = new Command(CallMutuelle);
            MailCommand = new Command(MailMutuelle);
        }

        public MainInsuranceViewModel(MainViewModel mainViewModel) : this()
        {
            MainViewModel = mainViewModel;

            CurrentCard = MainViewModel.CurrentCard;
            Partner = MainViewModel.Partner;
            Manager = MainViewModel.Manager;
        }

        public MainViewModel MainViewModel
        {
            get { return _mainViewModel; }
            set { _mainViewModel = value; RaisePropertyChanged(() => MainViewModel); }
        }

        public Model.Card CurrentCard
        {
            get { return _currentCard; }
            set { _currentCard = value; RaisePropertyChanged(() => CurrentCard); }
        }
        public string Logo
        {
            get
            {
                // When IsMB is set in configuration, the logo comes from settings; otherwise it
                // comes from Partner, which must then be set.
                if (ConfigurationSettings.IsMB)
                {
                    return ConfigurationSettings.LogoBig;
                }
                else
                {
                    return Partner.UrlLogoSquare;
                }
            }
        }
        public Model.Partner Partner
        {
            get { return _partner; }
            set { _partner = value; RaisePropertyChanged(() => Partner); RaisePropertyChanged(() => Logo); }
        }
        public Model.Manager Manager
        {
            get { return _manager; }
            // Address, IsPhone and IsMail are computed from Manager, so they are raised here as
            // well.
            set { _manager = value; RaisePropertyChanged(() => Manager); RaisePropertyChanged(() => Address); RaisePropertyChanged(() => IsPhone); RaisePropertyChanged(() => IsMail); }
        }
        public string Address
        {
            get
            {
                string result = "";
                // An empty Address2 adds no line. For example, Name "N", Address1 "A1", Address2
                // "" and Address3 "A3" give the three lines N, A1 and A3.
                if (!string.IsNullOrEmpty(Manager.Address2))
                    result = Manager.Address2 + System.Environment.NewLine;
                return Manager.Name + System.Environment.NewLine + Manager.Address1 + System.Environment.NewLine + result + Manager.Address3;
            }
        }

        public ICommand CallCommand { get; }
        public ICommand MailCommand { get; }
        public bool IsPhone => !string.IsNullOrWhiteSpace(Manager.Telephone);
        public bool IsMail => !string.IsNullOrWhiteSpace(Manager.MailAdress);
        /// <summary>
        /// Re-reads the three objects so the view follows a card change made in MainViewModel.
        /// </summary>
        public void UpdateCurrentCard()
        {
            CurrentCard = MainViewModel.CurrentCard;
            Partner = MainViewModel.Partner;
            Manager = MainViewModel.Manager;
        }
        public void CallMutuelle()
        {
            MainViewModel.PhoneCall(Manager.Telephone);
        }
        /// <summary>
        /// Because the method is async void, the caller gets no task to await or to observe errors
        /// from.
        /// </summary>
        public async void MailMutuelle()
        {
            await MainViewModel.OpenMailBox(Manager.MailAdress);
        }
    }
}
