/*
 * Drives the search-by-location screen. The user picks a profession from the local SQLite job
 * table, then either switches on "around me" or picks a department or city returned by the geo
 * API. GetListProfessionnalsNear then sends a SearchHP request to the web service and turns the
 * results into numbered map pins. Setters raise notifications for the computed values
 * FormulaireComplet, PartnerMainColor and the switch colours, so the view re-reads them whenever
 * an input changes. Initialize fills Professions before any search. A tapped map pin is matched
 * back to its RenvefenPin through the tag assigned in GetPins.
 */
using Acr.UserDialogs;
using ValtaRen.Core.Controls;
using ValtaRen.Core.Database;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Services;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Application = Xamarin.Forms.Application;
using Plugin.Permissions.Abstractions;

namespace ValtaRen.Core.ViewModels
{
    public class MainLocalisationViewModel :
        BaseViewModel
    {
        private MainViewModel _mainViewModel;
        /// <summary>
        /// Backs IsNearToggled. Switching it on also starts the background position fetch.
        /// </summary>
        bool isNearToggled;

        #region Properties

        private List<string> professions = new List<string>();

        private string selectedProfession;

        private List<Department> _departments;

        private string location;

        private List<City> _cities;

        private string _enteredCity;

        private City _selectedCity;

        private Department _selectedDepartment;

        private string _labelGarantySelected;

        private double _departmentsListViewHeight;

        private double _cityListViewHeight;

        private bool _departmentsListViewVisibility;

        private bool _cityListViewVisibility;

        private bool _internetAvailable;

        private bool _lostInternetConnection;

        private bool _internetNotAvailable;
        private Partner _partner;

        /// <summary>
        /// On iOS only, the switch tint follows the toggle: main colour when on, light grey when
        /// off. Other platforms get Color.Default and keep the native styling.
        /// </summary>
        public Xamarin.Forms.Color SwitchForeground
        {
            get
            {
                return Device.RuntimePlatform == Device.iOS ?
                      (IsNearToggled ? (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["renvefenMainColor"] : (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["renvefenLightGreyTextColor"])
                    : Xamarin.Forms.Color.Default;
            }
        }

        public Xamarin.Forms.Color SwitchBackground
        {
            get
            {
                // The "on" background uses the partner light colour from IConfigurationSettings.
                // It is resolved and parsed from hex on every read.
                return Device.RuntimePlatform == Device.iOS ?
                     (IsNearToggled ? Xamarin.Forms.Color.FromHex(Mvx.Resolve<IConfigurationSettings>().PartnerLightColor) : (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["colorMediumGrey"])
                    : Xamarin.Forms.Color.Default;
            }
        }

        /// <summary>Determine si la connexion internet est dispo</summary>
        public bool InternetAvailable
        {
            get { return _internetAvailable; }
            set
            {
                _internetAvailable = value;
                RaisePropertyChanged("InternetAvailable");
                // InternetNotAvailable is kept the inverse of this flag. SwitchAroundMeEnable is
                // not recomputed here; it changes only when LostInternetConnection is set, using
                // whatever InternetNotAvailable holds at that moment.
                InternetNotAvailable = !value;
            }
        }

        /// <summary> Perte de la connexion WIFI </summary>
        public bool LostInternetConnection
        {
            get { return _lostInternetConnection; }
            set
            {
                _lostInternetConnection = value;
                // The switch stays usable only while neither connectivity flag reports a problem.
                // For example, LostInternetConnection false with InternetNotAvailable true still
                // disables it.
                SwitchAroundMeEnable = !LostInternetConnection && !InternetNotAvailable;
                this.RaisePropertyChanged(() => LostInternetConnection);
            }
        }

        /// <summary>Pas de connexion internet</summary>
        public bool InternetNotAvailable
        {
            get { return _internetNotAvailable; }
            set
            {
                _internetNotAvailable = value;
                RaisePropertyChanged("InternetNotAvailable");
            }
        }

        /// <summary> Couleur pour l'IHM</summary>
        public Xamarin.Forms.Color PartnerMainColor
        {
            // Depends on FormulaireComplet, not on Partner. That is why every setter that can
            // change completeness raises PartnerMainColor as well.
            get { return FormulaireComplet ? (Xamarin.Forms.Color)Application.Current.Resources["renvefenMainColor"] : (Xamarin.Forms.Color)Application.Current.Resources["renvefenLightGreyTextColor"]; }
        }

        /// <summary> Informations du partenaire courant </summary>
        public Partner Partner
        {
            get
            {
                return _partner;
            }

            set
            {
                // Notifies only when the reference actually changes, so reassigning the same
                // Partner raises nothing.
                if (_partner != value)
                {
                    _partner = value;
                    RaisePropertyChanged(() => Partner);
                    RaisePropertyChanged(() => PartnerMainColor);
                }
            }
        }

        #endregion Properties

        #region Public variables

        /// <summary>Code de garantie sélectionnée</summary>
        public string CodeGarantySelected { get; set; }

        /// <summary>
        /// Set by SetRenvefenPinFromPin when a map pin is tapped.
        /// </summary>
        public RenvefenPin CurrentPin { get; set; }

        public MainViewModel MainViewModel
        {
            get { return _mainViewModel; }
            set { _mainViewModel = value; RaisePropertyChanged("MainViewModel"); }
        }

        public List<string> Professions
        {
            get { return professions; }
            set { professions = value; RaisePropertyChanged("Professions"); }
        }

        public string SelectedProfession
        {
            get { return selectedProfession; }
            set
            {
                selectedProfession = value;
                RaisePropertyChanged("SelectedProfession");
                RaisePropertyChanged(() => FormulaireComplet);
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }

        public List<Department> Departments
        {
            get { return _departments; }
            set { _departments = value; RaisePropertyChanged("Departments"); }
        }

        public string Location
        {
            get { return location; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    location = value;
                    RaisePropertyChanged("Location");
                    RaisePropertyChanged(() => FormulaireComplet);
                    RaisePropertyChanged(() => PartnerMainColor);
                }
            }
        }

        public List<City> Cities
        {
            get { return _cities; }
            set { _cities = value; RaisePropertyChanged("Cities"); }
        }

        public string EnteredCity
        {
            get { return _enteredCity; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _enteredCity = value;
                    RaisePropertyChanged("EnteredCity");
                    RaisePropertyChanged(() => FormulaireComplet);
                    RaisePropertyChanged(() => PartnerMainColor);
                }
            }
        }

        /// <summary>
        /// Search radius, 100 until changed. UpdateRayon overwrites it from the map zoom, and
        /// GetListProfessionnalsNear overwrites it with the radius the server actually used.
        /// </summary>
        private int rayon = 100;

        public int Rayon
        {
            get { return rayon; }
            set
            {
                rayon = value;
                RaisePropertyChanged(() => Rayon);
            }
        }

        /// <summary>
        ///
        ///     Position actuelle.
        ///
        /// </summary>
        ///
        /// <value>
        ///
        ///     Una Position.
        ///
        /// </value>

        public Position CurrentPosition { get; set; }

        /// <summary>
        /// Starts as a completed task, so a search before the toggle was ever switched on does not
        /// wait. Each switch-on replaces it with a new fetch.
        /// </summary>
        private Task positionInitialization = Task.CompletedTask;

        /// <summary>
        ///
        ///     Check the variable isNearToogled.
        ///
        /// </summary>

        public bool IsNearToggled
        {
            get
            {
                return isNearToggled;
            }
            set
            {
                isNearToggled = value;
                RaisePropertyChanged(() => IsNearToggled);
                RaisePropertyChanged(() => FormulaireComplet);
                RaisePropertyChanged(() => PartnerMainColor);
                RaisePropertyChanged(() => SwitchForeground);
                RaisePropertyChanged(() => SwitchBackground);
                // EnablePlace is an auto-property with no notification of its own, so the next
                // line raises it explicitly. Place entry is disabled while "around me" is on.
                EnablePlace = !value ;
                RaisePropertyChanged(() => EnablePlace);

                if (value)
                {
                    // The position is fetched in the background; a search started right after
                    // toggling awaits this task before reading CurrentPosition.
                    positionInitialization = Task.Run(() => InitializePosition());
                }
            }
        }

        public bool EnablePlace { get; set; }

        /// <summary>
        /// Neither flag raises a notification. IsGeolocationActive is written by
        /// GetCurrentLocalisation on each position fetch.
        /// </summary>
        public bool IsGeolocationInactive { get { return !IsGeolocationActive; } }

        public bool IsGeolocationActive { get; set; }

        public SearchResultHP SearchResults { get; set; }
        public INavigation Navigation { get; set; }

        public string AssociateTo
        {
            get
            {
                // Returns an empty string when no guarantee label is set. The LabelGarantySelected
                // setter raises this property so the view refreshes it.
                if (!String.IsNullOrEmpty(LabelGarantySelected))
                {
                    return "Recherche associée à \"" + LabelGarantySelected + "\"";
                }
                return "";
            }
        }

        /// <summary>
        /// A profession is required, plus one place source. Example: profession chosen, toggle on
        /// but GPS off, and no department or city gives false. The same profession with a selected
        /// city gives true, whatever the toggle says.
        /// </summary>
        public bool FormulaireComplet => SelectedProfession != null && ((IsNearToggled && GeolocationService.IsGPSEnabled()) || SelectedDepartment != null || SelectedCity != null);

        private List<RenvefenPin> renvefenPins = new List<RenvefenPin>();

        public List<RenvefenPin> RenvefenPins
        {
            get
            {
                return renvefenPins;
            }
            set
            {
                if (renvefenPins == null)
                {
                    renvefenPins = new List<RenvefenPin>();
                }
                renvefenPins = value;
            }
        }

        /// <summary>Code de garantie sélectionnée</summary>
        public string LabelGarantySelected
        {
            get { return _labelGarantySelected; }
            set
            {
                _labelGarantySelected = value;
                RaisePropertyChanged("LabelGarantySelected");
                RaisePropertyChanged(() => AssociateTo);
            }
        }

        #endregion Public variables

        #region API

        /// <summary>Api permettant de récupérer les Département et villes via le code postal</summary>
        public IApiGeoService ApiGeoService { get { return Mvx.Resolve<IApiGeoService>(); } }

        /// <summary>Service permettant de récupérer les données d'authentification (token)</summary>
        public ITokenService TokenService { get { return Mvx.GetSingleton<ITokenService>(); } }

        #endregion API

        /// <summary>Département sélectionné</summary>
        public Department SelectedDepartment
        {
            get { return _selectedDepartment; }
            set
            {
                _selectedDepartment = value;
                RaisePropertyChanged("SelectedDepartment");
                RaisePropertyChanged(() => FormulaireComplet);
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }

        /// <summary>Ville sélectionnée</summary>
        public City SelectedCity
        {
            get { return _selectedCity; }
            set
            {
                _selectedCity = value;
                RaisePropertyChanged("SelectedCity");
                RaisePropertyChanged(() => FormulaireComplet);
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }

        /// <summary>
        ///     Switch pour les PS autour de moi
        /// </summary>
        private bool _switchAroundMeEnable = true;

        /// <summary>
        /// Starts true. UpdateStateToggle switches it off on a permission denial. Only the
        /// LostInternetConnection setter can switch it back on.
        /// </summary>
        public bool SwitchAroundMeEnable
        {
            get { return _switchAroundMeEnable; }
            set
            {
                _switchAroundMeEnable = value;
                RaisePropertyChanged("SwitchAroundMeEnable");
            }
        }

        /// <summary>
        ///
        ///     Constructor. initialisation de MainViewModel
        ///
        /// </summary>
        ///
        /// <param name="mainViewModel">ViewModel courant.</param>

        public MainLocalisationViewModel(MainViewModel mainViewModel)
        {
            // Keeps the parent view model, exposed through MainViewModel with a change
            // notification.
            this.MainViewModel = mainViewModel;
        }

        /// <summary>Visibilité de la liste de département.</summary>
        public bool DepartmentsListViewVisibility
        {
            get { return _departmentsListViewVisibility; }
            // The visibility and height setters of both lists are internal, so only code in the
            // same assembly can show, hide or size them.
            internal set
            {
                _departmentsListViewVisibility = value;
                RaisePropertyChanged("DepartmentsListViewVisibility");
            }
        }

        /// <summary>Visibilité de la liste des villes.</summary>
        public bool CityListViewVisibility
        {
            get { return _cityListViewVisibility; }
            internal set
            {
                _cityListViewVisibility = value;
                RaisePropertyChanged("CityListViewVisibility");
            }
        }

        /// <summary>Hauteur de la liste des départements.</summary>
        public double DepartmentsListViewHeight
        {
            get { return _departmentsListViewHeight; }
            internal set
            {
                _departmentsListViewHeight = value;
                RaisePropertyChanged("DepartmentsListViewHeight");
            }
        }

        /// <summary>Hauteur de la liste des villes</summary>
        public double CityListViewHeight
        {
            get { return _cityListViewHeight; }
            internal set
            {
                _cityListViewHeight = value;
                RaisePropertyChanged("CityListViewHeight");
            }
        }

        /// <summary>
        ///
        ///     Initializes this object.
        ///
        /// <para>
        ///
        ///     Récupère les métiers et l'état de la connexion internet.
        ///
        /// </para>
        ///
        /// </summary>
        public void Initialize()
        {
            // Uses CodeGarantySelected, so that must be set before calling. Null loads every
            // distinct job label, while a code loads only the jobs for that guarantee.
            GetProfessionals(CodeGarantySelected);
            // With exactly one profession it is preselected. For example, ["Dentiste"] sets
            // SelectedProfession to "Dentiste", which in turn re-evaluates FormulaireComplet.
            if (Professions?.Count == 1)
            {
                SelectedProfession = Professions[0];
            }
            // Setting InternetAvailable also sets InternetNotAvailable to the opposite value.
            InternetAvailable = ConnectionsService.CheckConnectionInternet();
        }

        /// <summary>
        ///
        ///     Initializes the position.
        ///
        /// </summary>
        public async Task InitializePosition()
        {
            // Run on a worker thread by the IsNearToggled setter, and its task is awaited before a
            // near-me search reads CurrentPosition.
            await GetCurrentLocalisation();
        }

        public async Task GetCurrentLocalisation()
        {
            // Position is a struct, and every branch assigns it. GPS off, or a null position from
            // the service, falls back to GeolocationService.DefaultPosition.
            IsGeolocationActive = GeolocationService.IsGPSEnabled();

            if (IsGeolocationActive)
            {
                var position = await GeolocationService.GetCurrentPosition();

                CurrentPosition = position != null ? new Position(position.Latitude, position.Longitude) : GeolocationService.DefaultPosition;
            }
            else
            {
                CurrentPosition = GeolocationService.DefaultPosition;
            }
        }

        #region Métiers

        /// <summary>
        ///
        ///     Récupère les métiers soit associés à une garantie soit non.
        /// <para>
        ///
        ///     Modifie la variable professions.
        ///
        /// </para>
        ///
        /// </summary>
        ///
        /// <param name="codeGaranty">(Optional)
        /// </param>

        public void GetProfessionals(string codeGaranty = null)
        {
            // The connection is opened per call and disposed at the end of the using block.
            using (var database = SQLiteService.CreateConnection())
            {
                List<JobHP> jobs = null;

                var jobHPDao = new JobHPDao(database);

                if (codeGaranty != null)
                {
                    jobs = jobHPDao.GetListByCodeGaranty(codeGaranty);
                }
                else
                {
                    jobs = jobHPDao.GetDistinctsLabel();
                }

                // The HashSet drops repeated labels. Jobs labelled "A", "B", "A" give a
                // Professions list holding "A" and "B" once each.
                HashSet<string> professions = new HashSet<string>();
                if (jobs == null)
                {
                    // Returning on null leaves the previous Professions list untouched.
                    return;
                }
                foreach (var t in jobs)
                {
                    professions.Add(t.JobLabel);
                }
                Professions = new List<string>(professions);
            }
        }

        #endregion Métiers

        #region Rayon

        /// <summary>
        /// Récupérer les professionnels à l'aide du WebService.
        /// </summary>
        /// <param name="progressDialog">Dialogue de progression à masquer en cas d'absence de résultat.</param>
        /// <returns>Liste des pins des professionnels</returns>
        public async Task<List<Pin>> GetListProfessionnalsNear(IProgressDialog progressDialog)
        {
            // Offline, the search returns null without showing any dialog.
            if (!ConnectionsService.CheckConnectionInternet())
            {
                return null;
            }

            // Configuration des champs de la recherche.
            var search = new SearchHP();
            // Place, guarantee code and profession code start as empty strings, so they are never
            // null when sent. Latitude and longitude are set only for a near-me search.
            search.Place = string.Empty;
            search.CodeGarantie = string.Empty;
            search.CodeLibelleProfession = string.Empty;

            if (IsNearToggled)
            {
                // Waits for the background fetch started by the toggle, so CurrentPosition is
                // filled in before it is read.
                await positionInitialization;
                search.Latitude = CurrentPosition.Latitude;
                search.Longitude = CurrentPosition.Longitude;
            }
            else if (SelectedCity != null)
            {
                // Si une ville est sélectionnée
                if (SelectedCity.SearchedPostalCode != null)
                {
                    // Set by UpdateCities when the user typed a full five-digit postal code. That
                    // code is sent instead of the city's first one.
                    search.Place = SelectedCity.SearchedPostalCode;
                }
                else
                {
                    // Falls back to the city's first postal code. The result is null if the list
                    // is empty.
                    search.Place = SelectedCity.PostalCodes.FirstOrDefault();
                }
            }
            else
            {
                // Reached when neither the toggle nor a city applies. A true FormulaireComplet
                // guarantees SelectedDepartment is set in that case. For a numeric code, {0:D2}
                // pads to two digits: 1 becomes "01" and 974 stays "974".
                search.Place = string.Format("{0:D2}", SelectedDepartment.DepartmentCode);
            }

            search.Rayon = Rayon;
            // Both lookups read the local job table by the selected label. Professions carries
            // every category and speciality pair, and CodeLibelleProfession carries the first
            // match's code, or null.
            search.Professions = GetListJobSearchHPs();
            search.CodeLibelleProfession = GetProfessionCodeFromLabel(SelectedProfession);

            var response = await Mvx.Resolve<IWebService>().SearchHP(search);

            if (response != null)
            {
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        SearchResults = response.Data;

                        // The server may widen the radius. For example, 100 sent and 150 returned
                        // sets Rayon to 150 and broadcasts the message "150" through
                        // MessagingCenter.
                        if (response.Data.Rayon != Rayon)
                        {
                            Rayon = response.Data.Rayon;
                            MessagingCenter.Send(this, Rayon.ToString());
                        }

                        return GetPins();
                    case HttpStatusCode.NotFound:
                        // Checks whether the service itself is reachable, so the alert can tell
                        // "no result" apart from an unavailable service. The progress dialog is
                        // hidden first so the alert is visible.
                        var webServiceOnTest = await Mvx.Resolve<IWebService>().TestWebServiceOnline();
                        progressDialog.Hide();
                        return await AfficheMessageRecherche(response.StatusCode, webServiceOnTest);
                    case HttpStatusCode.Unauthorized:
                        // Handled by TokenService, and no pins are returned.
                        TokenService.DisconnectOnInvalidToken();
                        return null;
                    case HttpStatusCode.Moved:
                        // UpdateAndReinitializeApp is awaited before returning null.
                        await UpdateAndReinitializeApp(false);
                        return null;

                    default:
                        // The alert call is not awaited, so null is returned while the alert is
                        // still showing.
                        AfficheMessageRecherche(response.StatusCode);
                        return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds map pins from SearchResults and numbers them from 1 in result order. Each pin is
        /// also appended to RenvefenPins, which is never cleared here, so repeated searches
        /// accumulate entries.
        /// </summary>
        public List<Pin> GetPins()
        {
            List<Pin> pins = new List<Pin>();
            // A null SearchResults, or a null or empty Result, yields an empty list rather than
            // null.
            if (SearchResults != null)
            {
                if (SearchResults.Result != null)
                {
                    if (SearchResults.Result.Count > 0)
                    {
                        int i = 0;
                        foreach (var healthProfessionnal in SearchResults.Result)
                        {
                            i++;
                            var renvefenPin = new RenvefenPin();
                            renvefenPin.Job = healthProfessionnal.Job;
                            renvefenPin.Address = healthProfessionnal.Adress1;
                            renvefenPin.Address2 = healthProfessionnal.Adress2;
                            renvefenPin.Address3 = healthProfessionnal.Adress3;
                            renvefenPin.City = healthProfessionnal.City;
                            renvefenPin.PostalCode = healthProfessionnal.PostalCode;
                            renvefenPin.Location = renvefenPin.LocationComplete;
                            renvefenPin.OfficeNumber = healthProfessionnal.TelNumber;
                            renvefenPin.MobileNumber = healthProfessionnal.TelNumber2;
                            renvefenPin.Label = healthProfessionnal.TitlePin;
                            renvefenPin.Position = new Position(healthProfessionnal.Latitude, healthProfessionnal.Longitude);
                            renvefenPin.Id = healthProfessionnal.Id;
                            // The running index becomes the map pin tag. SetRenvefenPinFromPin
                            // matches on that tag.
                            pins.Add(renvefenPin.GetPinForMap(i.ToString()));
                            RenvefenPins.Add(renvefenPin);
                        }
                    }
                }
            }
            return pins;
        }

        /// <summary>
        /// Converts the jobs for the selected label into category and speciality pairs. It returns
        /// an empty array when the lookup yields null.
        /// </summary>
        private JobSearchHP[] GetListJobSearchHPs()
        {
            List<JobHP> jobs;
            List<JobSearchHP> jobSearchHPs = new List<JobSearchHP>();
            using (var database = SQLiteService.CreateConnection())
            {
                var jobHPDao = new JobHPDao(database);
                jobs = jobHPDao.GetDinstinctCodesByLabelJob(SelectedProfession);
            }

            if (jobs != null)
            {
                foreach (var job in jobs)
                {
                    var jobSearchHP = new JobSearchHP();
                    jobSearchHP.CategoryCode = job.CategoryCode;
                    jobSearchHP.SpecialityCode = job.SpecialityCode;
                    jobSearchHPs.Add(jobSearchHP);
                }
            }
            return jobSearchHPs.ToArray();
        }

        /// <summary>
        /// Tag is cast to string. Because RenvefenPins keeps pins from earlier searches, a tag such
        /// as "1" can match several entries. The loop does not stop, so the last match, the most
        /// recently added, wins. With no match, CurrentPin keeps its previous value.
        /// </summary>
        public void SetRenvefenPinFromPin(Pin pinClicked)
        {
            if (RenvefenPins != null)
            {
                foreach (var renvefenPin in RenvefenPins)
                {
                    if (renvefenPin.Tag == (string)pinClicked.Tag)
                    {
                        CurrentPin = renvefenPin;
                    }
                }
            } else
            {
                CurrentPin = null;
            }
        }

        /// <summary>
        /// On a granted permission the toggle follows the GPS state. Setting it to true starts the
        /// background position fetch.
        /// </summary>
        public async void UpdateStateToggle()
        {
            // The permission request is awaited, so the UI thread stays free for its prompt. A
            // denial also disables the around-me switch.
            var requestStatus = await GeolocationService.RequestLocalisationPermissionAsync();

            if (requestStatus != PermissionStatus.Granted)
            {
                IsNearToggled = false;
                SwitchAroundMeEnable = false;
                return;
            }

            IsNearToggled = GeolocationService.IsGPSEnabled();
        }

        public void UpdateRayon(double zoom)
        {
            // Convert.ToInt32 rounds to the nearest integer, halves to even. For example, 12.5
            // gives 12, 13.5 gives 14 and 99.7 gives 100.
            Rayon = Convert.ToInt32(zoom);
        }

        #endregion rayon

        #region private functions

        /// <summary>
        /// Always returns null, so callers can return its result directly. The alert dialog is
        /// awaited before that happens.
        /// </summary>
        private async Task<List<Pin>>
        AfficheMessageRecherche(HttpStatusCode StatusCode, bool WSOnline = true)
        {
            // Si le WebService répond mais sans résultat on affiche le message qu'il n'y a pas de résultat
            if (StatusCode == HttpStatusCode.OK || StatusCode == HttpStatusCode.NotFound & WSOnline)
            {
                await Dialogs.AlertAsync(AppResources.MainLocalisationPage_SearchHPPopup_Text_NoResult,
                    AppResources.MainLocalisationPage_SearchHPPopup_Title);
            }
            else
            {
                // The enum name is placed in brackets. BadRequest gives " (BadRequest).", and a
                // code with no enum name gives its number.
                string httpCode = " (" + StatusCode.ToString() + ").";
                string errorMessage = string.Format(AppResources.MainLocalisationPage_SearchHPPopup_Text_Error, httpCode);

                await Dialogs.AlertAsync(errorMessage,
                    AppResources.MainLocalisationPage_SearchHPPopup_Title);
            }
            return null;
        }

        /// <summary>
        /// Returns the first matching job's CodeLibelleProfession, or null when none matches the
        /// label.
        /// </summary>
        private string GetProfessionCodeFromLabel(string labelProfession)
        {
            List<JobHP> jobs = new List<JobHP>();
            using (var database = SQLiteService.CreateConnection())
            {
                var jobHPDao = new JobHPDao(database);
                jobs = jobHPDao.GetDinstinctCodesByLabelJob(labelProfession);
            }

            if (jobs.Count > 0)
            {
                return jobs[0].CodeLibelleProfession;
            }
            return null;
        }

        #endregion private functions

        #region Change Option

        /// <summary>
        ///     Change les options du ViewModel.
        /// </summary>
        ///
        /// <param name="enteredCharacters">String de recherche si un code postal a été entré.</param>
        /// <returns>Liste des départements pour la recherche donnée.</returns>

        public async Task<List<Department>> UpdateDepartments(string enteredCharacters)
        {
            // Clears Departments but does not refill it. The sorted list goes back to the caller,
            // and the same holds for Cities in UpdateCities.
            Departments = null;

            var response = await ApiGeoService.UpdateDepartments(enteredCharacters);
            var data = response.Data;

            // Sorts by department code. Data is read directly, so it must not be null.
            return data.OrderBy(d => d.DepartmentCode).ToList();
        }

        /// <summary>
        ///     Change les options du ViewModel.
        /// </summary>
        ///
        /// <param name="enteredCharacters">String de recherche si un code postal a été entré.</param>
        /// <returns>Liste des ville pour un ou code postal donné.</returns>

        public async Task<List<City>> UpdateCities(string enteredCharacters)
        {
            Cities = null;

            var response = await ApiGeoService.UpdateCities(enteredCharacters);
            var data = response.Data;

            // The pattern matches five consecutive digits anywhere in the input. "75001" and
            // "a75001" match; "7500" does not. Matching cities remember the typed code for the
            // search's Place.
            if (System.Text.RegularExpressions.Regex.IsMatch(enteredCharacters, "\\d{5}"))
            {
                foreach (var city in data)
                {
                    city.SearchedPostalCode = enteredCharacters;
                }
            }

            // Cities are returned sorted by name.
            return data.OrderBy(c => c.Name).ToList();
        }

        #endregion Change Option
    }
}
