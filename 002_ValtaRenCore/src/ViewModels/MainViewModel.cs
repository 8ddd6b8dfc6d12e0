/*
 * Builds the home screen's state after login. The constructor stores the partner and background
 * image, then GetData opens one SQLite connection to load the cards, pick the card valid right
 * now, and read its beneficiaries, the user info and the card's manager. The user's disabled
 * functions become option flags on Partner and in the Is...Enabled properties.
 * CreateBottomNavigationBar then reads those flags to decide which tabs exist and in what order.
 * Every child view and popup is handed this view model, so they share its card, beneficiary and
 * flag state. UpdateCurrentCard later swaps the card without rebuilding the tabs, and the
 * remaining methods open the dialer, the mail composer or the menu popup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using MvvmCross.Platform;
using ValtaRen.Core.Database;
using Xamarin.Forms;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Views;
using ValtaRen.Core.Resources;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;

namespace ValtaRen.Core.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        public const int DelayBeforeSearchingEnteredCharacters = 400;

        #region variables

        private UserInfo _userInfo;

        private List<Card> _cards;

        private List<Beneficiary> _beneficiaries;

        private List<Garanty> _guarantees;

        /// <summary>
        /// Card whose data is shown; it is set through CurrentCard so that the current beneficiary
        /// follows it.
        /// </summary>
        private Card _currentCard;

        private Beneficiary _currentBeneficiary;

        private ICommand _changeViewCommand;

        private Manager _manager;

        private View _contentView;

        private MainGuaranteesView _guaranteesView;

        private MainHospitalView _hospitalView;

        private MainInsuranceView _insuranceView;

        private MainLocalisationView _localisationView;

        private MainNewsView _newsView;

        private MainPractitionerView _practitionerView;

        private MainProceduresView _proceduresView;

        private MainRefundView _refundView;

        private MainRightsView _rightsView;

        private YearSelectionPopup _yearSelectionPopup;

        private MenuSelectionPopup _menuSelectionPopup;

        private bool _isGuaranteeActivated;

        private bool _isRefundEnabled;

        private bool _isAskForRefundEnabled;

        private bool _isHospitalEnabled;

        private bool _isNewsEnabled;

        /// <summary>
        /// Pages of the bottom bar. The constructor starts it as an empty list, and GetData
        /// replaces it with the tabs built from the option flags.
        /// </summary>
        private IList<Page> _pageList;

        private NavigationPage _refundViewNavigationPage;

        private string _image;

        private ChooseBeneficiaryView _chooseBeneficiaryView;

        #endregion variables

        #region Service

        /// <summary>
        /// The login service.
        /// </summary>
        public ILoginService LoginService => Mvx.Resolve<ILoginService>();

        #endregion Service

        #region Proprities

        public UserInfo UserInfo
        {
            get => _userInfo;
            set
            {
                _userInfo = value;
                RaisePropertyChanged(nameof(UserInfo));
            }
        }

        public List<Card> Cards
        {
            get => _cards;
            set
            {
                _cards = value;
                RaisePropertyChanged(nameof(Cards));
            }
        }

        public Card CurrentCard
        {
            get => _currentCard;
            set
            {
                _currentCard = value;
                RaisePropertyChanged(nameof(CurrentCard));
                // Choosing a card also resets the current beneficiary to that card's first
                // beneficiary. Assigning null leaves the previous beneficiary in place.
                if (_currentCard != null)
                {
                    CurrentBeneficiary = _currentCard.Beneficiaries[0];
                }
            }
        }

        public List<Beneficiary> Beneficiaries
        {
            get => _beneficiaries;
            set
            {
                _beneficiaries = value;
                RaisePropertyChanged(nameof(Beneficiaries));
            }
        }

        public Beneficiary CurrentBeneficiary
        {
            get => _currentBeneficiary;
            set
            {
                _currentBeneficiary = value;
                RaisePropertyChanged(() => CurrentBeneficiary);
            }
        }

        public List<Garanty> Guarantees
        {
            get => _guarantees;
            set
            {
                _guarantees = value;
                RaisePropertyChanged(nameof(Guarantees));
            }
        }

        public Manager Manager
        {
            get => _manager;
            set
            {
                _manager = value;
                RaisePropertyChanged(nameof(Manager));
            }
        }

        public View ContentView
        {
            get => _contentView;
            set
            {
                _contentView = value;
                RaisePropertyChanged(nameof(ContentView));
            }
        }

        public MainInsuranceView InsuranceView
        {
            get => _insuranceView;
            set
            {
                _insuranceView = value;
                RaisePropertyChanged(nameof(InsuranceView));
            }
        }

        public MainRightsView RightsView
        {
            get => _rightsView;
            set
            {
                _rightsView = value;
                RaisePropertyChanged(nameof(RightsView));
            }
        }

        public MainGuaranteesView GuaranteesView
        {
            get => _guaranteesView;
            set
            {
                _guaranteesView = value;
                RaisePropertyChanged(nameof(GuaranteesView));
            }
        }

        public MainPractitionerView PractitionerView
        {
            get => _practitionerView;
            set
            {
                _practitionerView = value;
                RaisePropertyChanged(nameof(PractitionerView));
            }
        }

        public MainProceduresView ProceduresView
        {
            get => _proceduresView;
            set
            {
                _proceduresView = value;
                RaisePropertyChanged(nameof(ProceduresView));
            }
        }

        public MainLocalisationView LocalisationView
        {
            get => _localisationView;
            set
            {
                _localisationView = value;
                RaisePropertyChanged(nameof(LocalisationView));
            }
        }

        public MainNewsView NewsView
        {
            get => _newsView;
            set
            {
                _newsView = value;
                RaisePropertyChanged(nameof(NewsView));
            }
        }

        public MainRefundView RefundView
        {
            get => _refundView;
            set
            {
                _refundView = value;
                RaisePropertyChanged(nameof(RefundView));
            }
        }

        public MainHospitalView HospitalView
        {
            get => _hospitalView;
            set
            {
                _hospitalView = value;
                RaisePropertyChanged(nameof(HospitalView));
            }
        }

        public ChooseBeneficiaryView ChooseBeneficiaryView
        {
            get => _chooseBeneficiaryView;
            set
            {
                _chooseBeneficiaryView = value;
                RaisePropertyChanged(nameof(ChooseBeneficiaryView));
            }
        }

        public YearSelectionPopup YearSelectionPopup
        {
            get => _yearSelectionPopup;
            set
            {
                _yearSelectionPopup = value;
                RaisePropertyChanged(nameof(YearSelectionPopup));
            }
        }

        public MenuSelectionPopup MenuSelectionPopup
        {
            get => _menuSelectionPopup;
            set
            {
                _menuSelectionPopup = value;
                RaisePropertyChanged(nameof(MenuSelectionPopup));
            }
        }

        public ICommand ChangeViewCommand
        {
            get => _changeViewCommand;
            set
            {
                _changeViewCommand = value;
                RaisePropertyChanged(nameof(ChangeViewCommand));
            }
        }

        public bool IsGuaranteeActivated
        {
            get => _isGuaranteeActivated;
            set
            {
                _isGuaranteeActivated = value;
                RaisePropertyChanged(nameof(IsGuaranteeActivated));
            }
        }

        public bool IsRefundEnabled
        {
            get => _isRefundEnabled;
            set
            {
                _isRefundEnabled = value;
                RaisePropertyChanged(nameof(IsRefundEnabled));
            }
        }

        public bool IsAskForRefundEnabled
        {
            get => _isAskForRefundEnabled;
            set
            {
                _isAskForRefundEnabled = value;
                RaisePropertyChanged(nameof(IsAskForRefundEnabled));
            }
        }

        public bool IsHospitalEnabled
        {
            get => _isHospitalEnabled;
            set
            {
                _isHospitalEnabled = value;
                RaisePropertyChanged(nameof(IsHospitalEnabled));
            }
        }

        public bool IsNewsEnabled
        {
            get => _isNewsEnabled;
            set
            {
                _isNewsEnabled = value;
                RaisePropertyChanged(nameof(IsNewsEnabled));
            }
        }

        public IList<Page> PageList
        {
            get => _pageList;
            set
            {
                _pageList = value;
                RaisePropertyChanged(nameof(PageList));
            }
        }

        public string Image
        {
            get
            {
                return _image;
            }

            set
            {
                _image = value;
                RaisePropertyChanged(nameof(Image));
            }
        }

        public INavigation Navigation { get; set; }

        #endregion Proprities

        /// <summary>
        /// Partner is assigned before GetData runs, because GetData writes the option flags onto
        /// it. PageList starts empty until GetData replaces it with the built tabs.
        /// </summary>
        public MainViewModel(
            Partner selectedPartner,
            string PartnerBackgroundImage)
        {
            Partner = selectedPartner;
            Image = PartnerBackgroundImage;
            PageList = new List<Page>();
            GetData();
        }

        /// <summary>
        /// Get all the information relative to the selected card
        /// </summary>
        public void GetData()
        {
            // The loading indicator stays up for the whole method, including the popup and tab
            // construction after the try.
            using (UserDialogs.Instance.Loading(AppResources.GettingData))
            {
                IsBusy = true;
                try
                {
                    // One connection serves all four DAOs and is disposed when the using block
                    // ends.
                    using (var Connection = SQLiteService.CreateConnection())
                    {
                        var cardDao = new CardDao(Connection);
                        Cards = cardDao.GetCards();

                        // Keeps the first card whose start date is before now and whose end date
                        // is after now. ConverterAndCompareDate returns a negative value for past
                        // dates and a positive one for future dates.
                        CurrentCard = Cards.Where(c => ConverterAndCompareDate(c.ValidityStartDate) < 0 && ConverterAndCompareDate(c.ValidityEndDate) > 0).FirstOrDefault();

                        if (CurrentCard == null)
                        {
                            // When no card is valid right now, the first stored card is used
                            // instead. An empty card list throws here, and the catch below only
                            // traces that exception.
                            CurrentCard = Cards[0];
                        }

                        var beneficiaryDao = new BeneficiaryDao(Connection);
                        Beneficiaries = beneficiaryDao.GetBeneficiariesByCard(CurrentCard.Id);

                        var userInfoDao = new UserInfoDao(Connection);
                        // Only the first stored UserInfo row is read.
                        UserInfo = userInfoDao.GetUserInfo()[0];

                        // Each option is on unless its resource string appears in the user's
                        // disabled functions. The flags are stored on Partner and mirrored into
                        // the bindable Is...Enabled properties, which CreateBottomNavigationBar
                        // reads.
                        Partner.HasRefundOption = !UserInfo.DisabledFonctions.Contains(AppResources.Login_DerniersRemboursements);
                        Partner.HasAskForRefundOption = !UserInfo.DisabledFonctions.Contains(AppResources.Login_DemandeRemboursement);
                        Partner.HasHospitalizationOption = !UserInfo.DisabledFonctions.Contains(AppResources.Login_DemandePecHospitalisation);
                        Partner.HasNewsOption = !UserInfo.DisabledFonctions.Contains(AppResources.Login_ActualitePartenaire);

                        IsRefundEnabled = Partner.HasRefundOption;
                        IsAskForRefundEnabled = Partner.HasAskForRefundOption;
                        IsHospitalEnabled = Partner.HasHospitalizationOption;
                        IsNewsEnabled = Partner.HasNewsOption;

                        var ManagerDao = new ManagerDao(Connection);
                        // Manager is null when no stored manager matches the current card.
                        Manager = ManagerDao.GetAll().Where(m => m.IdCard == CurrentCard.Id).FirstOrDefault();
                    }
                }
                catch (Exception e)
                {
                    // A failure anywhere in the try leaves the properties that were not reached at
                    // their previous values, which are null on the first load. The exception is
                    // only written to the trace.
                    Mvx.Trace(e.ToString());
                }
                finally
                {
                    IsBusy = false;
                }

                // The popups are built after the data is loaded, outside the try, so that after a
                // failure the menu (and its sign-out) still opens.
                YearSelectionPopup = new YearSelectionPopup(this);
                MenuSelectionPopup = new MenuSelectionPopup(this);

                // This must run after the option flags are set, because the tab set depends on
                // them.
                PageList = CreateBottomNavigationBar();

                // Set to true once loading ends, including after a failure.
                IsGuaranteeActivated = true;
            }
        }

        /// <summary>
        /// Parses the text with French culture, so the day comes before the month. It returns the
        /// sign of DateTime.Compare against the current local time: negative when the date is
        /// earlier than now, zero when equal, positive when later. Unparseable text throws
        /// FormatException, while a null string gives DateTime.MinValue and so compares as
        /// negative.
        /// </summary>
        private int ConverterAndCompareDate(String Date)
        {
            CultureInfo culture = new CultureInfo("fr-FR");
            DateTime date = Convert.ToDateTime(Date, culture);

            return DateTime.Compare(date, DateTime.Now);
        }

        /// <summary>
        /// Updates the current card.
        /// </summary>
        /// <param name="card">Card.</param>
        public void UpdateCurrentCard(Card card)
        {
            // Setting CurrentCard also moves CurrentBeneficiary to the card's first beneficiary.
            // The option flags, tabs and popups are not rebuilt here.
            CurrentCard = card;
            using (var Connection = SQLiteService.CreateConnection())
            {
                var beneficiaryDao = new BeneficiaryDao(Connection);
                Beneficiaries = beneficiaryDao.GetBeneficiariesByCard(CurrentCard.Id);

                var ManagerDao = new ManagerDao(Connection);
                Manager = ManagerDao.GetAll().Where(m => m.IdCard == CurrentCard.Id).FirstOrDefault();
            }
        }

        /// <summary>
        /// Creates every child view, including those whose tab ends up hidden, so each view
        /// property is set after this runs. It then assembles the tab list in a fixed order:
        /// rights, localisation, an optional third tab, insurance, and an optional news tab.
        /// </summary>
        private IList<Page> CreateBottomNavigationBar()
        {
            PractitionerView = new MainPractitionerView(this);
            GuaranteesView = new MainGuaranteesView(this);

            RightsView = new MainRightsView(this);
            NavigationPage rightViewNavigationPage = new NavigationPage(RightsView)
            {
                IconImageSource = "mesdroits.png",
                HeightRequest = 24,
                WidthRequest = 24,
                Title = AppResources.MainPage_NavBar_Rights
            };

            LocalisationView = new MainLocalisationView(this, null, null);
            NavigationPage localisationViewNavigationPage = new NavigationPage(LocalisationView)
            {
                IconImageSource = "localiser_red_icon.png",
                Title = AppResources.MainPage_TabBar_Localize
            };

            RefundView = new MainRefundView(this);

            HospitalView = new MainHospitalView(this);

            ProceduresView = new MainProceduresView(this);

            // A beneficiary picker that leads to the ask-for-refund page. It becomes a tab only
            // when refund history is off but ask-for-refund is on.
            ChooseBeneficiaryView = new ChooseBeneficiaryView(this, new AskForRefundPage(this), AppResources.AskForRefundPage_Title);

            NavigationPage hospitalisationViewNavigationPage = null;

            // The optional third tab is chosen as follows. With any refund option on, hospital on
            // gives a Procedures tab; otherwise refund history gives the Refund view, and failing
            // that the ask-for-refund picker is used. With both refund options off, hospital alone
            // gives a picker leading to HospitalView. With everything off there is no third tab;
            // for example, refund off, ask-for-refund on and hospital off selects the picker.
            if (IsRefundEnabled || IsAskForRefundEnabled)
            {
                if (IsHospitalEnabled)
                {
                    hospitalisationViewNavigationPage = new NavigationPage(ProceduresView)
                    {
                        IconImageSource = "procedures_red_icon.png",
                        Title = AppResources.MainPage_NavBar_Procedures
                    };
                }
                else
                {
                    if (IsRefundEnabled)
                    {
                        hospitalisationViewNavigationPage = new NavigationPage(RefundView)
                        {
                            IconImageSource = "euro_white_24.png",
                            Title = AppResources.MainPage_NavBar_Refund
                        };
                    }
                    else
                    {
                        hospitalisationViewNavigationPage = new NavigationPage(ChooseBeneficiaryView)
                        {
                            IconImageSource = "euro_white_24.png",
                            Title = AppResources.MainPage_NavBar_Refund
                        };
                    }
                }
            }
            else
            {
                if (IsHospitalEnabled)
                {
                    // A separate picker instance from ChooseBeneficiaryView, which targets
                    // HospitalView instead of the ask-for-refund page.
                    hospitalisationViewNavigationPage = new NavigationPage(new ChooseBeneficiaryView(this, HospitalView, AppResources.MainPage_NavBar_Hospital))
                    {
                        IconImageSource = ImageSource.FromFile("hospital_white_24.png"),
                        Title = AppResources.MainPage_NavBar_Hospital
                    };
                }
            }

            InsuranceView = new MainInsuranceView(this);
            NavigationPage insuranceViewNavigationPage = new NavigationPage(InsuranceView)
            {
                IconImageSource = "ma_mutuelle_red_icon.png",
                Title = AppResources.MainPage_NavBar_Insurance
            };

            NewsView = new MainNewsView(this);
            NavigationPage newsViewNavigationPage = null;

            if (IsNewsEnabled)
            {
                newsViewNavigationPage = new NavigationPage(NewsView)
                {
                    IconImageSource = "receipt_red_icon.png",
                    Title = AppResources.MainPage_NavBar_News
                };
            }
            
            // The four branches only drop the null pages from the fixed order. For example, refund
            // on, hospital off and news on give five tabs, with Refund third and News last.
            if (hospitalisationViewNavigationPage == null && newsViewNavigationPage == null)
            {
                return new List<Page> {
                    rightViewNavigationPage,
                    localisationViewNavigationPage,
                    insuranceViewNavigationPage
                };
            }
            else if (hospitalisationViewNavigationPage != null && newsViewNavigationPage == null)
            {
                return new List<Page> {
                    rightViewNavigationPage,
                    localisationViewNavigationPage,
                    hospitalisationViewNavigationPage,
                    insuranceViewNavigationPage
                };
            }
            else if (hospitalisationViewNavigationPage == null && newsViewNavigationPage != null)
            {
                return new List<Page> {
                    rightViewNavigationPage,
                    localisationViewNavigationPage,
                    insuranceViewNavigationPage,
                    newsViewNavigationPage
                };
            }

            return new List<Page> {
                    rightViewNavigationPage,
                    localisationViewNavigationPage,
                    hospitalisationViewNavigationPage,
                    insuranceViewNavigationPage,
                    newsViewNavigationPage
                };
            
        }

        /// <summary>
        /// Phones the call.
        /// </summary>
        /// <returns>The call.</returns>
        /// <param name="phoneNumber">Phone number.</param>
        public async Task PhoneCall(string phoneNumber)
        {
            // A null or blank number is reported in an alert without calling the dialer.
            if (string.IsNullOrWhiteSpace(phoneNumber))
            {
                var titleText = $"{AppResources.Common_InvalidPhoneNumber} :{Environment.NewLine}{phoneNumber}";
                await Dialogs.AlertAsync(titleText, AppResources.Error, AppResources.OK);
                return;
            }
            try
            {
                // When there is no dialer on the device, or on any failure other than a null
                // argument, the number is copied to the clipboard so the user can dial it by hand,
                // and an error alert follows.
                PhoneDialer.Open(phoneNumber);
            }
            catch (ArgumentNullException)
            {
                var titleText = $"{AppResources.Common_InvalidPhoneNumber} :{Environment.NewLine}{phoneNumber}";
                await Dialogs.AlertAsync(titleText, AppResources.Error, AppResources.OK);
            }
            catch (FeatureNotSupportedException)
            {
                // Phone Dialer is not supported on this device.
                await Clipboard.SetTextAsync(phoneNumber);
                var titleText = $"{string.Format(AppResources.Common_PhoneCallUnauthorized, phoneNumber)}";
                await Dialogs.AlertAsync(titleText, AppResources.Error, AppResources.OK);
            }
            catch (Exception)
            {
                // Other error has occurred.
                await Clipboard.SetTextAsync(phoneNumber);
                var titleText = $"{string.Format(AppResources.Common_PhoneCallFailed, phoneNumber)}";
                await Dialogs.AlertAsync(titleText, AppResources.Error, AppResources.OK);
            }
        }

        public async Task OpenMailBox(string mailAddress)
        {
            try
            {
                // CheckMailAddress throws ArgumentNullException for a null address, which lands in
                // the first catch below. A well-formed address opens the composer with an empty
                // subject and body and this address as the only recipient.
                if (CheckMailAddress(mailAddress))
                {
                    await Email.ComposeAsync(string.Empty, string.Empty, new string[] { mailAddress });
                    return;
                }
                var titleText = $"{AppResources.InvalidMail} :{Environment.NewLine}{mailAddress}";
                await Dialogs.AlertAsync(titleText, AppResources.Error, AppResources.OK);
            }
            catch (ArgumentNullException ex)
            {
                // Some email fields were not supported.
                var titleText = $"{AppResources.InvalidMail}";
                await Dialogs.AlertAsync(titleText, AppResources.Error, AppResources.OK);
            }
            catch (FeatureNotSupportedException ex)
            {
                // As in PhoneCall, the address is copied to the clipboard when no mail client can
                // be opened.
                await Clipboard.SetTextAsync(mailAddress);
                // Email is not supported on this device.
                var titleText = $"{string.Format(AppResources.Common_MailBoxUnauthorized, mailAddress)}";
                await Dialogs.AlertAsync(titleText, AppResources.Error, AppResources.OK);
            }
            catch (Exception ex)
            {
                await Clipboard.SetTextAsync(mailAddress);
                // Some other exception has occurred
                var titleText = $"{string.Format(AppResources.Common_MailBoxDidNotOpen, mailAddress)}";
                await Dialogs.AlertAsync(titleText, AppResources.Error, AppResources.OK);
            }
        }

        public bool CheckMailAddress(string mailAddress)
        {
            // Accepts letters, digits and . _ % + - before a single @. The domain after it must
            // end with a dot followed by 2 to 64 letters, so an address with no dot after the @,
            // or with a one-letter final suffix, fails. A null address throws
            // ArgumentNullException.
            Match match = Regex.Match(mailAddress, @"^[A-Z0-9a-z\._%+-]+@[A-Za-z0-9\.-]+\.[A-Za-z]{2,64}$");
            return match.Success;
        }

        public ICommand OpenMenuCommand
        {
            get
            {
                // A new Command is created on every read. It pushes the MenuSelectionPopup
                // instance that GetData built.
                return new Command(async () =>
                {
                    await PopupNavigation.Instance.PushAsync(MenuSelectionPopup);
                });
            }
        }

        internal void GoToHomePage(INavigation navigation)
        {
            // Hands the closing of the given navigation stack to the INavigationService singleton
            // resolved from MvvmCross.
            Mvx.GetSingleton<INavigationService>()
                    .CloseNavigationPage(navigation);
        }
    }
}
