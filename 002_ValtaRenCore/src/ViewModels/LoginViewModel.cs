/*
 * Backs the login screen. It either builds a partner from the MB configuration or uses the partner
 * passed in, and it derives the placeholder, logo and colour from that partner. Two commands run
 * the login flows. BiometricLogin asks the login service to authenticate with fingerprint or face,
 * and InitializeAsync starts it automatically when biometrics are available. StandardLogin
 * validates the fields first, then sends the credentials. In both flows, a null result from the
 * login service triggers an app update. A successful login is announced through MessagingCenter
 * with MessageLogged. Two other methods load health-professional and refund data into the local
 * database, and each reports failure through MessageGotoPageError.
 */
using Acr.UserDialogs;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Database;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Security.Data;
using ValtaRen.Core.Security.Service;
using MvvmCross.Localization;
using MvvmCross.Plugins.File;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        public const string MessageGotoPageTutorial = "GOTO_PAGE_TUTORIAL";
        public const string MessageLogged = "LOGGED";
        public const string MessageGotoPageError = "GOTO_PAGE_ERROR";

        /// <summary>
        /// Set only by InitializeAsync. Both flags start false, so the biometric button stays
        /// hidden until that check completes.
        /// </summary>
        bool _isFingerprintAuthAvailable;
        bool _isFaceAuthAvailable;

        string _login;
        string _password = "";
        string _errorMessageLogin;
        string _errorMessagePassword;
        bool _isDisconnectAction;

        /// <summary>
        /// Read once when the instance is created, so later configuration changes do not update the
        /// background.
        /// </summary>
        public string Image { get; } = ConfigurationSettings.LoginBackground;

        /// <summary>
        /// Resolved from the container on every access, not cached.
        /// </summary>
        public ILoginService LoginService => Mvx.Resolve<ILoginService>();
        IBiometricService BiometricService => Mvx.Resolve<IBiometricService>();
        public static IConfigurationSettings ConfigurationSettings => Mvx.GetSingleton<IConfigurationSettings>();
        public bool IsNotMB { get { return !ConfigurationSettings.IsMB; } }

        #region Constructor
        /// <summary>
        /// The commands are created here so the chained constructor also gets them. The standard
        /// login validates the form before contacting the service.
        /// </summary>
        public LoginViewModel()
        {
            BiometricCommand = new Command(BiometricLogin);
            LoginCommand = new Command(StandardLogin);
        }
        #endregion
        public LoginViewModel(Partner selectedPartner, bool isDisconnectActionFromUser = false) : this()
        {
            IsDisconnectAction = isDisconnectActionFromUser;
            // In MB mode the selectedPartner argument is ignored. A partner is built from
            // configuration, with null values replaced by empty strings so the login request never
            // carries null identifiers.
            if (ConfigurationSettings.IsMB)
            {
                Partner = new Partner();
                Partner.IdInstitution = ConfigurationSettings.ConfigurationMB.IdInstitution ?? "";
                Partner.IdPartner = ConfigurationSettings.ConfigurationMB.IdPartenaire ?? "";
                Partner.Name = ConfigurationSettings.ConfigurationMB.PartnerName ?? "";
            }
            else
            {
                // In the other mode selectedPartner may be null. The placeholder and logo getters
                // handle null, but StandardLogin and LoginForgottenPass dereference Partner.
                Partner = selectedPartner;
            }
            // Pre-fills the login with the last logged-in user, or leaves it empty when there is
            // none.
            Login = LoginService.LastLogguedUser?.Login ?? "";

             // Biometric setup runs on the main thread once the constructor has returned, so the
             // availability flags are not known yet when it returns.
             Device.BeginInvokeOnMainThread(async () => await InitializeAsync());
        }

        #region BindableProperty

        public string FingerprintAuthenticationButtonText
        {
            get
            {
                // Platforms other than Android and iOS get an empty label.
                if (Device.RuntimePlatform == "Android")
                {
                    return AppResources.LoginPage_AndroidFingerprintAuthLabel;
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    return AppResources.LoginPage_iOSFingerprintAuthLabel;
                }

                return "";
            }
        }

        public string FaceAuthenticationButtonText
        {
            get
            {
                if (Device.RuntimePlatform == "Android")
                {
                    return AppResources.LoginPage_AndroidFaceAuthLabel;
                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    return AppResources.LoginPage_iOSFaceAuthLabel;
                }

                return "";
            }
        }

        public string LogoSquare => ConfigurationSettings.LogoSquare;

        public bool IsFingerprintAuthAvailable
        {
            get { return _isFingerprintAuthAvailable; }
            set
            {
                // IsBiometricAuthAvailable is derived from both flags, so each setter also
                // notifies it. Without that, the combined binding would not update.
                if (_isFingerprintAuthAvailable != value)
                {
                    _isFingerprintAuthAvailable = value;
                    RaisePropertyChanged(() => IsFingerprintAuthAvailable);
                    RaisePropertyChanged(() => IsBiometricAuthAvailable);
                }
            }
        }

        public Color TutorialLinkTextColor
        {
            get { return ConfigurationSettings.IsMB ? (Color)Application.Current.Resources["partnerSecondaryColor"] : (Color)Application.Current.Resources["renvefenMainColor"]; }
        }

        public bool IsFaceAuthAvailable
        {
            get { return _isFaceAuthAvailable; }
            set
            {
                if (_isFaceAuthAvailable != value)
                {
                    _isFaceAuthAvailable = value;
                    RaisePropertyChanged(() => IsFaceAuthAvailable);
                    RaisePropertyChanged(() => IsBiometricAuthAvailable);
                }
            }
        }

        public bool IsBiometricAuthAvailable
        {
            get { return IsFingerprintAuthAvailable || IsFaceAuthAvailable; }
        }

        public string Login
        {
            get { return _login; }
            set
            {
                if (_login != value)
                {
                    _login = value;
                    RaisePropertyChanged(() => Login);
                }
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    RaisePropertyChanged(() => Password);
                }
            }
        }

        /// <summary>
        /// Order of precedence: the MB configuration placeholder, then the partner's identifier
        /// type, then a default text.
        /// </summary>
        public string PlaceHolderLogin
        {
            get
            {
                if (ConfigurationSettings.IsMB)
                {
                    return ConfigurationSettings.ConfigurationMB.LoginPlaceholder;
                }
                else if (Partner != null)
                {
                    return Partner.IdentifierType;
                }
                else
                {
                    return AppResources.LoginPage_LoginPlaceHolder;
                }
            }
        }
        public Color PartnerMainColor
        {
            get
            {
                // Missing or empty partner colours fall back to the main resource colour.
                // Otherwise a leading # is added when absent, so FF0000 becomes #FF0000 before
                // parsing.
                if (string.IsNullOrEmpty(Partner?.MainColor))
                {
                    return (Color)Application.Current.Resources["renvefenMainColor"];
                }
                else
                {
                    string mainColor = Partner.MainColor;
                    if (!Partner.MainColor.StartsWith("#", StringComparison.CurrentCulture))
                    {
                        mainColor = "#" + mainColor;
                    }
                    return Color.FromHex(mainColor);
                }
            }
        }

        public string UrlPartnerLogo
        {
            get
            {
                // MB mode always shows the large configured logo. In the other mode a null partner
                // gives a null URL.
                if (ConfigurationSettings.IsMB)
                {
                    return ConfigurationSettings.LogoBig;
                }
                else if (Partner == null)
                {
                    return null;
                }
                return Partner.UrlLogoLight;
            }
        }

        public string ErrorMessageLogin
        {
            get { return _errorMessageLogin; }
            set
            {
                if (_errorMessageLogin != value)
                {
                    _errorMessageLogin = value;
                    RaisePropertyChanged(() => ErrorMessageLogin);
                }
            }
        }

        public string ErrorMessagePassword
        {
            get { return _errorMessagePassword; }
            set
            {
                if (_errorMessagePassword != value)
                {
                    _errorMessagePassword = value;
                    RaisePropertyChanged(() => ErrorMessagePassword);
                }
            }
        }
        /// <summary>
        /// Hides the base property so that setting it also notifies the three getters that read
        /// Partner.
        /// </summary>
        public new Partner Partner
        {
            get { return base.Partner; }
            set
            {
                if (base.Partner != value)
                {
                    base.Partner = value;
                    RaisePropertyChanged(() => Partner);
                    RaisePropertyChanged(() => PlaceHolderLogin);
                    RaisePropertyChanged(() => UrlPartnerLogo);
                    RaisePropertyChanged(() => PartnerMainColor);
                }
            }
        }

        public bool IsDisconnectAction
        {
            get
            {
                return _isDisconnectAction;
            }
            set
            {
                // Notifies even when the value is unchanged. InitializeAsync reads this flag to
                // skip the automatic biometric prompt after the user chose to disconnect.
                _isDisconnectAction = value;
                RaisePropertyChanged("IsDisconnectAction");
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Try to load data from WS Professionnels de sante
        /// </summary>
        public async Task LoadProfessionnelsFromWS()
        {
            // On OK the stored health-professional list is replaced. A non-OK status and any
            // exception both send the same service-error message, so the cause is only visible in
            // the trace.
            IsBusy = true;
            try
            {
                WebServiceResponse<JobHP[]> responseProfessionnelsSante = await Mvx.Resolve<IWebService>().ProfessionnelsSante();
                if (responseProfessionnelsSante.StatusCode == HttpStatusCode.OK)
                {
                    using (SQLiteConnectionSecure connexion = SQLiteService.CreateConnection())
                    {
                        JobHPDao professionnelsDB = new JobHPDao(connexion);
                        professionnelsDB.ReloadJobHP(responseProfessionnelsSante.Data);
                    }

                }
                else
                {
                    MessagingCenter.Send<LoginViewModel, string>(this, MessageGotoPageError, AppResources.ConnectionErrorWS);
                }
            }
            catch (Exception ex)
            {
                LogTrace("Handled exception : " + ex.ToString(), MvxTraceLevel.Diagnostic);
                MessagingCenter.Send<LoginViewModel, string>(this, MessageGotoPageError, AppResources.ConnectionErrorWS);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Try to load data from WS My Refunds
        /// </summary>
        public async Task LoadMyRefunds()
        {
            IsBusy = true;
            try
            {
                // The connection is opened before the web call and stays open until the refunds
                // are stored.
                using (SQLiteConnectionSecure connexion = SQLiteService.CreateConnection())
                {
                    CardDao cardsDbInstance = new CardDao(connexion);
                    List<Card> DisplayedCards = cardsDbInstance.GetCards();
                    // ConverterAndCompareDate is negative for past dates and positive for future
                    // ones. The filter therefore picks the first card whose validity has started
                    // and not yet ended, or else the first card. An empty list throws here, and
                    // the catch reports it as a service error.
                    Card cardToDisplay = DisplayedCards.Where(c => ConverterAndCompareDate(c.ValidityStartDate) < 0 && ConverterAndCompareDate(c.ValidityEndDate) > 0).FirstOrDefault();
                    if (cardToDisplay == null)
                    {
                        cardToDisplay = DisplayedCards[0];
                    }
                    // Only the first beneficiary of the chosen card is queried. Its birth date
                    // must be in dd/MM/yyyy format and its birth rank must be an integer, or
                    // parsing throws into the catch.
                    Beneficiary currentBeneficiary = cardToDisplay.Beneficiaries[0];
                    // After spaces are removed, the first 13 characters are sent as the number and
                    // the next 2 as the key. A 15-character value gives a 13-character number and
                    // a 2-character key. Fewer than 15 characters throws
                    // ArgumentOutOfRangeException.
                    string Beneficiary_INSEE_noWhiteSpaces = currentBeneficiary.INSEE.Replace(" ", "");
                    RefundInfo refundInfos = new RefundInfo
                    {
                        BirthDate = DateTime.ParseExact(currentBeneficiary.BirthDate, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                        BirthRank = int.Parse(currentBeneficiary.BirthRank),
                        INSEE = Beneficiary_INSEE_noWhiteSpaces.Substring(0, 13),
                        InseeKey = Beneficiary_INSEE_noWhiteSpaces.Substring(13, 2)
                    };
                    WebServiceResponse<Refund[]> responseMyRefunds = await Mvx.Resolve<IWebService>().GetRefunds(refundInfos);
                    // A non-OK refund response leaves stored refunds unchanged and shows no
                    // message.
                    if (responseMyRefunds.StatusCode == HttpStatusCode.OK)
                    {
                        RefundDao RefundsDB = new RefundDao(connexion);
                        RefundsDB.ReloadRefunds(responseMyRefunds.Data);
                    }
                }
            }
            catch (Exception ex)
            {
                LogTrace("Handled exception : " + ex.ToString(), MvxTraceLevel.Diagnostic);
                MessagingCenter.Send<LoginViewModel, string>(this, MessageGotoPageError, AppResources.ConnectionErrorWS);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A new Command is created on each read of the property.
        /// </summary>
        public ICommand LoginForgottenPass =>
            new Command(async () =>
            {
                DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_BUTTON, GAConstantes.EVENT_ACTION_FORGOTTENPWD);
                try
                {
                    // Outside MB mode a null Partner throws here. The exception is only logged,
                    // and no dialog appears.
                    var PartnerUrlWebsite = ConfigurationSettings.IsMB ? ConfigurationSettings.ConfigurationMB.PartnerUrlWebsite : Partner.UrlWebsite;
                    var answer = string.Empty;
                    // Without a website the user gets a plain alert. With one, a confirmation
                    // dialog embeds the URL, and accepting it opens the trimmed address.
                    if (string.IsNullOrEmpty(PartnerUrlWebsite))
                    {
                        answer = AppResources.Dialogs_ForgottenPassContentWithoutLink;
                        await Dialogs.AlertAsync(answer, AppResources.Dialogs_ForgottenPassTitle);
                    }
                    else
                    {
                        answer = string.Format(IsNotMB ? AppResources.Dialogs_ForgottenPassContent : AppResources.Dialogs_ForgottenPassContentMB, PartnerUrlWebsite);
                        if (await Dialogs.ConfirmAsync(answer, AppResources.Dialogs_ForgottenPassTitle, AppResources.LoginPage_GotoWebSite_BtnLabel.ToUpper(), AppResources.Cancel))
                        {
                            GoToWebSiteCommand(PartnerUrlWebsite.Trim());
                        }
                    }

                }
                catch (Exception ex)
                {
                    LogTrace(ex.ToString());
                }
            });

        public ICommand LoginCommand { get; }

        public ICommand BiometricCommand { get; }

        /// <summary>
        /// Async init of the biometric part
        /// Checks if status is ok to launch authentification
        /// </summary>
        public async Task InitializeAsync()
        {
            // The flags are set only when the login service allows biometric login. The
            // availability query is made twice, and each flag compares its result to its own type
            // name.
            if (await LoginService.IsLoginFromFingerprintAvailable())
            {
                IsFingerprintAuthAvailable = BiometricService.GetBiometricTypeAvailable() == "FingerprintAuth";
                IsFaceAuthAvailable = BiometricService.GetBiometricTypeAvailable() == "FaceAuth";
            }
            if ((IsFingerprintAuthAvailable ||
                IsFaceAuthAvailable))
            {
                // When biometrics are available, login is attempted immediately unless the screen
                // was opened by a user disconnect.
                if (!IsDisconnectAction)
                {
                    BiometricCommand.Execute(null);
                }
            }
        }
        /// <summary>
        /// Open a navigator with a specific URI
        /// </summary>
        /// <param name="urlWebSite">the URI to pass to the navigator</param>
        public void GoToWebSiteCommand(string urlWebSite)
        {
            // An invalid URI throws during construction. The exception is swallowed, so nothing
            // opens and no error is shown.
            try
            {
                Device.OpenUri(new Uri(urlWebSite));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Login process with biometrics
        /// </summary>
        async void BiometricLogin()
        {
            using (var dialog = UserDialogs.Instance.Loading(AppResources.Authenticating))
            {
                // The login service returns a nullable result. Null leads to the app update, whose
                // result then decides whether the login proceeds. True logs in; false does nothing
                // further.
                var isConnected = await LoginService.LoginFromFingerprint(dialog);
                bool doLogIn = false;
                if (isConnected == null)
                {
                    doLogIn = await UpdateAndReinitializeApp(true);
                }
                else
                {
                    doLogIn = (bool)isConnected;
                }
                if (doLogIn)
                {
                    MessagingCenter.Send<LoginViewModel>(this, MessageLogged);
                }
                // The loading dialog is hidden explicitly before the using block disposes it.
                dialog.Hide();
            }
        }
        /// <summary>
        /// Login process with a simple login/password that checks validity of form first
        /// </summary>
        async void StandardLogin()
        {
            using (var dialog = UserDialogs.Instance.Loading(AppResources.Authenticating))
            {
                // When validation fails, only the field error messages change and no request is
                // sent.
                if (ValidateForm())
                {
                    string pwdToSend;
                    // The partner named here (names are stored upper-cased) receives a SHA-512 hash of
                    // the password; every other partner receives the password as typed. A null Partner throws here.
                    if (string.Equals(Partner.Name, "Velronia", StringComparison.OrdinalIgnoreCase))
                    {
                        pwdToSend = CryptoService.ComputeHash512(Password);
                    }
                    else
                    {
                        pwdToSend = Password;
                    }
                    // The identifiers use empty strings when Partner is null, but Partner.Name has
                    // already been read above.
                    UserLogin user = new UserLogin
                    {
                        Login = Login,
                        Password = pwdToSend,
                        IdPartner = Partner?.IdPartner ?? "",
                        IdInstitution = Partner?.IdInstitution ?? ""
                    };
                    // The nullable result is handled as in BiometricLogin: null runs the app
                    // update, and true sends MessageLogged.
                    var isConnected = await LoginService.Login(user, dialog, false);
                    bool doLogIn = false;
                    if (isConnected == null)
                    {
                        doLogIn = await UpdateAndReinitializeApp(true);
                    }
                    else
                    {
                        doLogIn = (bool)isConnected;
                    }
                    if (doLogIn)
                    {
                        try
                        {
                            MessagingCenter.Send<LoginViewModel>(this, MessageLogged);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                    dialog.Hide();
                }
            }
        }

        public int ConverterAndCompareDate(string Date)
        {
            // The date is parsed with French culture, so the day comes before the month. The sign
            // of the result compares the date with the current local time. Unparsable text throws
            // FormatException.
            CultureInfo provider = new CultureInfo("fr-FR");
            return DateTime.Compare(Convert.ToDateTime(Date, provider), System.DateTime.Now);
        }
        /// <summary>
        /// Validity of form, return true if login pass is filled
        /// </summary>
        /// <returns>boolean</returns>
        bool ValidateForm()
        {
            // Both fields are always checked, so both errors can appear together. A field that is
            // now valid has its previous error cleared.
            var validate = true;
            if (string.IsNullOrWhiteSpace(Login))
            {
                ErrorMessageLogin = AppResources.LoginPage_LoginRequired;
                validate = false;
            }
            else
            {
                ErrorMessageLogin = null;
            }

            if (string.IsNullOrWhiteSpace(Password))
            {
                ErrorMessagePassword = AppResources.LoginPage_PasswordRequired;
                validate = false;
            }
            else
            {
                ErrorMessagePassword = null;
            }

            return validate;
        }

        #endregion
    }
}
