/*
 * Lets the user email their Tiers-payant card rights to a health professional. OnAppearing checks
 * the location permission, reads the position and calls SearchHPWS, which fills ListProfessionnal
 * from the web service. Picking a professional goes through ManageAutomaticEntry, which stores the
 * full address in ReceiverEmail and a masked copy in CensoredEmail. SendInfoCardTpCommand chooses
 * between the stored and the typed address, validates it, asks for confirmation and calls
 * SendCardTPWS. Each web service result is mapped by HTTP status to a dialog, a panel or a
 * disconnect, and any exception goes to HandleWSFailedAsync. Sending needs the card and
 * beneficiary that the two-argument constructor sets.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Newtonsoft.Json;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.ViewModels
{
    public class ShareRightsViewModel : BaseViewModel
    {
        /// <summary>
        /// Email pattern used with IgnoreCase by CheckValidEmail. The local part is either a quoted
        /// string or alphanumerics with allowed symbols, has no two dots in a row and ends with an
        /// alphanumeric before the @. The domain is either bracketed groups of digits or a series
        /// of labels, and the final label is 2 to 24 characters long.
        /// </summary>
        const string pattern = @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`{}|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}.){3}\d{1,3}\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*.)+[a-z0-9][-a-z0-9]{0,22}[a-z0-9]))$";

        /// <summary>
        /// Logged by HandleWSFailedAsync after the connection error alert.
        /// </summary>
        public const string MessageSendCardError = "SEND_CARD_ERROR";
        /// <summary>
        /// Resolved from Mvx on every access, not stored.
        /// </summary>
        public ITokenService TokenService
        {
            get
            {
                return Mvx.GetSingleton<ITokenService>();
            }
        }

        private MainGuaranteesViewModel _mainGaranteesViewModel;

        private Position _currentPosition;

        private Card _currentCard;

        private string _receiverEmail;

        private string _censoredEmail;

        private bool _hpSelected;
        /// <summary>
        /// Public field behind ListProfessionnal; writing it directly raises no change
        /// notification.
        /// </summary>
        public ObservableCollection<HealthProfessionnal> _listProfessionnal;

        private Beneficiary _currentBeneficiary;
        private string _image = "background.png";
        private bool _notFound;
        private bool _locationOff;
        private HealthProfessionnal _selectedPS;

        public ShareRightsViewModel()
        {
        }

        /// <summary>
        /// The beneficiary is taken from the guarantees view model at this moment and is not
        /// followed afterwards.
        /// </summary>
        public ShareRightsViewModel(MainGuaranteesViewModel guaranteesViewModel, Card currentCard)
        {
            MainGuaranteesViewModel = guaranteesViewModel;
            _currentBeneficiary = guaranteesViewModel.CurrentBeneficiary;
            _currentCard = currentCard;
            HPselected = false;
        }

        public HealthProfessionnal SelectedPS
        {
            get { return _selectedPS; }

            set
            {
                _selectedPS = value;
                RaisePropertyChanged("SelectedPS");
            }
        }

        public string Image
        {
            get
            {
                return _image;
            }
        }

        public bool HPselected
        {
            get { return _hpSelected; }
            set
            {
                _hpSelected = value;
                RaisePropertyChanged("HPselected");
            }
        }

        public ObservableCollection<HealthProfessionnal> ListProfessionnal
        {
            get { return _listProfessionnal; }
            set
            {
                // Reassigning the same collection instance raises nothing.
                if (!ReferenceEquals(_listProfessionnal, value))
                {
                    _listProfessionnal = value;
                    RaisePropertyChanged(() => ListProfessionnal);
                }
            }
        }

        public MainGuaranteesViewModel MainGuaranteesViewModel
        {
            get { return _mainGaranteesViewModel; }
            set { _mainGaranteesViewModel = value; RaisePropertyChanged("MainGuaranteesViewModel"); }
        }

        public Card CurrentCard
        {
            get { return _currentCard; }
            set { _currentCard = value; RaisePropertyChanged("CurrentCard"); }
        }

        public string EncryptEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return string.Empty;
            }
            int index = email.LastIndexOf('@');
            char[] arr = email.ToCharArray();
            for (int i = 3; i < index; i++)
            {
                arr[i] = '*';
            }
            return new string(arr);
        }

        public string CensoredEmail
        {
            get { return _censoredEmail; }
            set
            {
                _censoredEmail = value;
                RaisePropertyChanged(() => CensoredEmail);
            }
        }

        public string ReceiverEmail
        {
            get { return _receiverEmail; }
            set
            {
                _receiverEmail = value;
                RaisePropertyChanged(() => ReceiverEmail);
            }
        }

        public Position CurrentPosition
        {
            get { return _currentPosition; }
            set
            {
                _currentPosition = value;
                RaisePropertyChanged("CurrentPosition");
            }
        }

        public bool DisplayNotFoundPanel
        {
            get { return _notFound; }
            set
            {
                _notFound = value;
                RaisePropertyChanged("DisplayNotFoundPanel");
            }
        }

        public bool DisplayLocationOffPanel
        {
            get { return _locationOff; }
            set
            {
                _locationOff = value;
                RaisePropertyChanged("DisplayLocationOffPanel");
            }
        }

        public Beneficiary CurrentBeneficiary
        {
            get { return _currentBeneficiary; }
            set
            {
                // Setting the same instance again only logs and raises nothing.
                if (!ReferenceEquals(_currentBeneficiary, value))
                {
                    _currentBeneficiary = value;
                    RaisePropertyChanged("CurrentBeneficiary");
                }
                else
                {
                    LogTrace("MainGuaranteesViewModel SetCurrentBeneficiary same beneficiary");
                }
            }
        }

        public INavigation Navigation { get; set; }

        /// <summary>
        /// A masked address always fails here because of the '*' check, so text taken from
        /// CensoredEmail validates only if the user typed a full address. The regex is built on
        /// each call, and any exception from it counts as invalid.
        /// </summary>
        public bool CheckValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
                return false;

            if (email.Contains("*"))
            {
                return false;
            }
            try
            {
                var regex = new Regex(pattern, RegexOptions.IgnoreCase);
                return regex.IsMatch(email);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Clears only the stored address and the selected professional; CensoredEmail and
        /// HPselected keep their values.
        /// </summary>
        public void CleanEmailChoice()
        {
            ReceiverEmail = null;
            SelectedPS = null;
        }

        /// <summary>
        /// Builds the payload from the current card and beneficiary and posts it. IsBusy is cleared
        /// in the finally block on every path.
        /// </summary>
        public async Task SendCardTPWS(string email)
        {
            IsBusy = true;
            try
            {
                var infoCard = new InfoSendCardTP();
                // Slashes in the dates become hyphens, and spaces are removed from the INSEE
                // number.
                infoCard.ValidityStartDate = _currentCard.ValidityStartDate.Replace('/', '-');
                infoCard.ValidityEndDate = _currentCard.ValidityEndDate.Replace('/', '-');
                infoCard.Birthdate = _currentBeneficiary.BirthDate.Replace('/', '-');
                infoCard.Insee = _currentBeneficiary.INSEE.Replace(" ", string.Empty);
                infoCard.BirthRank = _currentBeneficiary.BirthRank;
                infoCard.MemberNumber = _currentCard.AdherentNumber;
                // Sends 0 when no professional is selected or the Id is empty. A non-numeric Id
                // throws here, and the catch sends that to HandleWSFailedAsync.
                infoCard.IdPS = SelectedPS == null || string.IsNullOrEmpty(SelectedPS.Id) ? 0 : int.Parse(SelectedPS.Id);
                infoCard.EmailPS = email;

                var response = await Mvx.Resolve<IWebService>().SendCardTP(infoCard);
                await HandleWSSendCardTPAsync(response);
            }
            catch (Exception e)
            {
                LogTrace("Handled exception : " + e, MvxTraceLevel.Diagnostic);
                await HandleWSFailedAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task OnAppearing()
        {
            // When the status is Unknown, the permission is requested. Any other non-granted
            // status offers to open the app settings. In both cases the position lookup below is
            // still tried.
            var locationStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

            if (locationStatus == PermissionStatus.Unknown)
            {
                await GeolocationService.RequestLocalisationPermissionAsync();
            }
            else if (locationStatus != PermissionStatus.Granted)
            {
                var answer = await Dialogs.ConfirmAsync(AppResources.LoginPage_LocationAutorisation_Texte, AppResources.LoginPage_LocationAutorisation_Title, AppResources.LoginPage_LocationAutorisation_BtnGo_Texte, AppResources.Cancel);
                if (answer)
                {
                    DependencyService.Get<IApplicationSettings>().AccessToSettings();
                }
            }

            // When location by network is not available, nothing is shown or searched, and the
            // current list stays.
            if (GeolocationService.IsLocationByNetAvailable()) //si Geolocalisation OK
            {
                // Assigns the field directly, so no CurrentPosition notification is raised.
                _currentPosition = await GeolocationService.GetCurrentPosition(); //recuperation des coordonées geographiques
                if (_currentPosition != null)
                {
                    await SearchHPWS();
                }
                else
                {
                    DisplayLocationOffPanel = true;
                    DisplayNotFoundPanel = false;
                }
            }
        }

        /// <summary>
        /// Searches within a radius of 100 around the current position, with empty profession,
        /// place and guarantee filters. _currentPosition must be set first.
        /// </summary>
        public async Task SearchHPWS()
        {
            IsBusy = true;
            try
            {
                var searchHPInfos = new SearchHP {
                    Latitude = _currentPosition.Latitude,
                    Longitude = _currentPosition.Longitude,
                    Rayon = 100,
                    Professions = new JobSearchHP[0],
                    Place = "",
                    CodeGarantie = "",
                    CodeLibelleProfession = ""
                };
                var response = await Mvx.Resolve<IWebService>().SearchHP(searchHPInfos);
                // Not awaited because the handler is async void, so IsBusy can turn false while
                // its server-error alert is still open.
                HandleWSSearchHPResponse(response);
            }
            catch (Exception e)
            {
                LogTrace("Handled exception : " + e, MvxTraceLevel.Diagnostic);
                await HandleWSFailedAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// OK replaces the whole list. NotFound shows the not-found panel and hides the location
        /// panel. Any status not listed here is ignored.
        /// </summary>
        private async void HandleWSSearchHPResponse(WebServiceResponse<SearchResultHP> response)
        {
            switch (response.StatusCode)
            {
                case System.Net.HttpStatusCode.OK:
                    ListProfessionnal = new ObservableCollection<HealthProfessionnal>(response.Data.Result);
                    break;
                case System.Net.HttpStatusCode.Unauthorized:
                    TokenService.DisconnectOnInvalidToken();
                    break;
                case System.Net.HttpStatusCode.NotFound:
                    DisplayNotFoundPanel = true;
                    DisplayLocationOffPanel = false;
                    break;
                case System.Net.HttpStatusCode.InternalServerError:
                    await Dialogs.AlertAsync(AppResources.TryAgainLater, AppResources.ErreurServeur, AppResources.OK);
                    break;
            }
        }

        /// <summary>
        /// PaymentRequired, Forbidden and any status not listed produce no dialog.
        /// </summary>
        private async Task HandleWSSendCardTPAsync(WebServiceResponse<String> response)
        {
            switch (response.StatusCode)
            {
                case System.Net.HttpStatusCode.OK:
                    await Dialogs.AlertAsync(AppResources.ShareRights_SendCardTP_OK, AppResources.Confirmation, AppResources.OK);
                    break;

                case System.Net.HttpStatusCode.BadRequest:
                    await Dialogs.AlertAsync(AppResources.ShareRights_SendCardTP_BadRequest, AppResources.ErreurServeur, AppResources.OK);
                    break;
                case System.Net.HttpStatusCode.Unauthorized:
                    TokenService.DisconnectOnInvalidToken();
                    break;
                case System.Net.HttpStatusCode.NotFound:
                    await Dialogs.AlertAsync(AppResources.ShareRights_SendCardTP_NotFound, AppResources.ErreurServeur, AppResources.OK);
                    break;
                case System.Net.HttpStatusCode.InternalServerError:
                    await Dialogs.AlertAsync(AppResources.TryAgainLater, AppResources.ErreurServeur, AppResources.OK);
                    break;
                case System.Net.HttpStatusCode.PaymentRequired:
                    break;
                case System.Net.HttpStatusCode.Forbidden:
                    break;
            }
        }

        /// <summary>
        /// Acts only when HasBeenConnected() returns false. Confirming the alert pops the current
        /// page through Navigation, which must be set beforehand.
        /// </summary>
        private async Task HandleWSFailedAsync()
        {
            if (!HasBeenConnected())
            {
                var response = await Application.Current.MainPage.DisplayAlert(AppResources.ErreurServeur, AppResources.ConnectionErrorWS, AppResources.OK, AppResources.Cancel);
                if (response)
                {
                    await Navigation.PopAsync();
                }
                System.Console.WriteLine(AppResources.ConnectionErrorWS);
                LogTrace(MessageSendCardError);
            }
        }

        /// <summary>
        /// Called when a professional is picked. Its full address is kept for sending, and the
        /// entry shows the masked form.
        /// </summary>
        public void ManageAutomaticEntry(string visibleEmail)
        {
            HPselected = true;
            ReceiverEmail = visibleEmail;
            CensoredEmail = EncryptEmail(visibleEmail);
        }

        /// <summary>
        /// A new Command is created on each get.
        /// </summary>
        public System.Windows.Input.ICommand SendInfoCardTpCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // If the shown text no longer matches the mask of the stored address, the user
                    // has edited the field, so the stored address and its professional are dropped
                    // and the typed text in CensoredEmail is used instead.
                    if (EncryptEmail(ReceiverEmail) != CensoredEmail)
                    {
                        ReceiverEmail = string.Empty;
                        SelectedPS = null;
                    }
                    // The stored full address is sent, but the prompt shows it masked. Otherwise
                    // the typed text is sent as it is. The analytics event is tracked after the
                    // send whatever the web service answered.
                    if (CheckValidEmail(ReceiverEmail))
                    {
                        var response = await Application.Current.MainPage.DisplayAlert(AppResources.ShareRights_SendCardTP_Popup_Title, $"Voulez-vous envoyer vos droits Tiers-payant à {EncryptEmail(ReceiverEmail)} ?", AppResources.OK, AppResources.Cancel);
                        if (response)
                        {
                            await SendCardTPWS(ReceiverEmail);
                            DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_ACTION, GAConstantes.EVENT_ACTION_PARTAGETP, null);
                        }
                    }
                    else if (CheckValidEmail(CensoredEmail))
                    {
                        var response = await Application.Current.MainPage.DisplayAlert(AppResources.ShareRights_SendCardTP_Popup_Title, $"Voulez-vous envoyer vos droits Tiers-payant à {CensoredEmail} ?", AppResources.OK, AppResources.Cancel);
                        if (response)
                        {
                            await SendCardTPWS(CensoredEmail);
                            DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_ACTION, GAConstantes.EVENT_ACTION_PARTAGETP, null);
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(AppResources.ErreurFonctionnelle, AppResources.ShareRights_SendCardTP_Popup_BadFormatEmail, "Ok");
                    }
                });
            }
        }
    }
}
