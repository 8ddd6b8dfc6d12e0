/*
 * Authenticates a user against the web service and falls back to credentials stored in SQLite when
 * the service can't be used and a user has logged in on this device before. Login drives the flow:
 * it calls LoginFromServer, which maps each HTTP status to a LoginFromServerResult, and on an
 * unhandled failure it may offer the offline path through LoginFromLocal. A successful server
 * login updates the token and gathers each card's datamatrix image, then replaces the stored
 * login, user info and datamatrix tables. LastLogguedUser is read at construction and after each
 * save, and fingerprint login replays it through Login.
 */
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Database;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using Acr.UserDialogs;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using SQLiteNetExtensions.Extensions;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace ValtaRen.Core.Services
{
    public class LoginService : ILoginService
    {
        /// <summary>
        /// Set from the constructor, while SQLiteService below resolves the interface from the
        /// container each time it is read; both are used to open connections in this class.
        /// </summary>
        private IWebService webService;
        private ISQLiteService sqlService;

        /// <summary>
        /// Dialogs and TokenService are looked up as container singletons on every read, so both
        /// must be registered before the first login call.
        /// </summary>
        public IUserDialogs Dialogs => Mvx.GetSingleton<IUserDialogs>();
        public ISQLiteService SQLiteService => Mvx.Resolve<ISQLiteService>();

        public ITokenService TokenService => Mvx.GetSingleton<ITokenService>();

        /// <summary>
        /// LastLogguedUser is the single stored UserLogin, or null when that table is empty.
        /// LogguedUser is only written by Login, and a handled server failure sets it to null.
        /// </summary>
        public UserLogin LastLogguedUser { get; private set; }

        public UserLogin LogguedUser { get; private set; }

        /// <summary>
        /// True only after a successful offline login through LoginFromLocal; any handled server
        /// result resets it to false.
        /// </summary>
        public bool IsLogguedOffline { get; private set; }

        public LoginService(IWebService webService,
                            ISQLiteService sqlService)
        {
            this.webService = webService;
            this.sqlService = sqlService;

            using (var connection = sqlService.CreateConnection())
            {
                // SingleOrDefault throws if the table holds more than one row; SaveUserLogin
                // clears the table before each insert, so it never holds more than one.
                LastLogguedUser = connection.SecureGetAll<UserLogin>().SingleOrDefault();
            }
        }

        /// <summary>
        /// Handled means the outcome is final: the credentials were accepted or refused and the
        /// user was already alerted. Handled false means the server couldn't be used,
        /// UnhandledReason says why, and Login may then try offline.
        /// </summary>
        public class LoginFromServerResult
        {
            public bool Handled { get; set; }
            public bool Success { get; set; }
            public UserLogin LogguedUser { get; set; }

            public UnhandledReasonEnum? UnhandledReason { get; set;  }

            public LoginFromServerResult(bool success, bool handled, UserLogin userLogin, UnhandledReasonEnum? unhandledreason)
            {
                // The properties are assigned before the checks, so an invalid combination throws
                // from the constructor and no instance escapes. Login reads UnhandledReason.Value
                // whenever Handled is false, and every unhandled result built in LoginFromServer
                // carries a reason.
                Success = success;
                this.Handled = handled;
                this.UnhandledReason = unhandledreason;
                this.LogguedUser = userLogin;

                // Validations
                if (handled && unhandledreason != null)
                    throw new ArgumentException("unhandledreason must be null when handled=true");
                if (success && userLogin == null)
                    throw new ArgumentException("userLogin must be given when Success=true");
                if (!success && userLogin != null)
                    throw new ArgumentException("userLogin must be null when Success=false");
            }

            /// <summary>
            /// Chosen in LoginFromServer: a 500 or an unlisted status gives
            /// WebServiceReturnedAnError. An exception gives WebServiceUnavailable if an outside
            /// host is reachable, and Offline if it isn't.
            /// </summary>
            public enum UnhandledReasonEnum { 

                /// <summary>
                /// Login can't be perform because no device is connected to internet
                /// </summary>
                Offline,
                
                /// <summary>
                /// Login can't be perform because the webservice isn't available
                /// </summary>
                WebServiceUnavailable,

                /// <summary>
                /// Login can't be perform because the webservice crashed
                /// </summary>
                WebServiceReturnedAnError
            }
        }

        /// <summary>
        /// Keeps the same pairing of success and user as the server result, but has no handled
        /// flag, since a local lookup has no unreachable case.
        /// </summary>
        public class LoginFromLocalResult
        {
            public bool Success { get; set; }
            public UserLogin LogguedUser { get; set; }

            public LoginFromLocalResult(bool success, UserLogin userLogin)
            {
                Success = success;
                this.LogguedUser = userLogin;

                // Validations
                if (success && userLogin == null)
                    throw new ArgumentException("userLogin must be given when Success=true");
                if (!success && userLogin != null)
                    throw new ArgumentException("userLogin must be null when Success=false");
            }
        }

        /// <summary>
        /// Replaces the stored login, so the table holds exactly one row afterwards and the
        /// SingleOrDefault reads can't throw.
        /// </summary>
        private void SaveUserLogin(UserLogin userLogin)
        {
            using (var connection = sqlService.CreateConnection())
            {
                connection.DeleteAll<UserLogin>();
                connection.SecureInsert(userLogin);

                // SecureInsert leaves userLogin encrypted: the last user is read back in clear.
                LastLogguedUser = connection.SecureGetAll<UserLogin>().SingleOrDefault();
            }
        }

        /// <summary>
        /// Replaces all per-user tables in one transaction: every table is cleared, then UserInfo
        /// and each card's tree are inserted. On any exception it rolls back and only traces the
        /// error, so LoginFromServer still reports success and the previous data stays.
        /// </summary>
        private void SaveUserInfoResponse(UserInfoResponse userInfoResponse)
        {
            using (var connection = sqlService.CreateConnection())
            {
                connection.BeginTransaction();
                try
                {
                    connection.DeleteAll<Beneficiary>();
                    connection.DeleteAll<Card>();
                    // Datamatrix rows are cleared here as well; SaveAllDataMatrix, which runs
                    // right after this method, reloads them from the list built during login.
                    connection.DeleteAll<Datamatrix>();
                    connection.DeleteAll<Garanty>();
                    connection.DeleteAll<Manager>();
                    connection.DeleteAll<PartnerDetail>();
                    connection.DeleteAll<UserInfo>();
                    // UserInfo is inserted before its cards, and UpdateWithChildren at the end
                    // runs only once they exist, so the relations it writes refer to saved rows.
                    connection.Insert(userInfoResponse.GetUserInfo());
                    if (userInfoResponse.Cards != null)
                    {
                        foreach (var card in userInfoResponse.Cards)
                        {
                            SaveCard(connection, card);
                        }
                    }
                    connection.UpdateWithChildren(userInfoResponse.GetUserInfo());
                    connection.Commit();
                }
                catch (Exception ex)
                {
                    Mvx.Trace(MvxTraceLevel.Error, "Error while saving UserInfo received : " + ex.ToString());
                    connection.Rollback();
                }
                
            }
        }

        /// <summary>
        /// Inserts a card, then its beneficiaries with their garanties, then its partner detail and
        /// manager, skipping any that are null. UpdateWithChildren runs last so the card's
        /// relations point at saved rows. Cards go through SecureInsert, while PartnerDetail and
        /// Manager use plain Insert.
        /// </summary>
        private void SaveCard(Security.Data.SQLiteConnectionSecure connection, Card card)
        {
            connection.SecureInsert(card);
            if (card.Beneficiaries != null)
            {
                foreach (var beneficiary in card.Beneficiaries)
                {
                    SaveBeneficiary(connection, beneficiary);
                }
            }

            if (card.PartnerDetail != null)
            {
                connection.Insert(card.PartnerDetail);
            }

            if (card.Manager != null)
            {
                connection.Insert(card.Manager);
            }

            connection.UpdateWithChildren(card);
        }

        private void SaveBeneficiary(Security.Data.SQLiteConnectionSecure connection, Beneficiary beneficiary)
        {
            // Only needs to insert Beneficiary. Cards containing the foreign key will be updated using
            // UpdateWithChildren from the userInfo
            connection.SecureInsert(beneficiary);

            if (beneficiary.Garanties != null)
            {
                foreach (var garanty in beneficiary.Garanties)
                {
                    connection.SecureInsert(garanty);
                }
            }

            // Runs after the garanties are inserted, so the beneficiary's relation to them is
            // written against existing rows.
            connection.UpdateWithChildren(beneficiary);
        }

        /// <summary>
        /// Passes the full list to DatamatrixDao.ReloadDatamatrix. GetAllDataMatrixFromServer
        /// builds that list from both cached and newly downloaded entries.
        /// </summary>
        private void SaveAllDataMatrix(System.Collections.ObjectModel.ReadOnlyCollection<Datamatrix> allDataMatrix)
        {
            using (var connection = sqlService.CreateConnection())
            {
                var dmDao = new DatamatrixDao(connection);
                dmDao.ReloadDatamatrix(allDataMatrix);
            }
        }

        /// <summary>
        /// Returns true on a server or offline success and false on a refusal, a declined offline
        /// prompt or a failed offline check. It returns null only when LoginFromServer returned
        /// null, which happens on a 301. Handled server results are passed through as they are;
        /// unhandled ones lead to the offline prompt or to an alert.
        /// </summary>
        public async Task<bool?> Login(UserLogin userLogin, IProgressDialog dialog, bool fingerPrintAuthenticated)
        {
            var loginFromServerResult = await this.LoginFromServer(userLogin, dialog, fingerPrintAuthenticated);
            if (loginFromServerResult == null)
            {
                return null;
            }
            
            else if (loginFromServerResult.Handled)
            {
                // A handled failure carries a null user, so this also clears any earlier
                // LogguedUser.
                this.LogguedUser = loginFromServerResult.LogguedUser;
                this.IsLogguedOffline = false;
                return loginFromServerResult.Success;
            }
            
            else
            {
                dialog.Hide();
                // Whether offline login is offered depends only on past logins stored locally; the
                // unhandled reason only selects the message text.
                bool offlineConnectionAllowed = this.IsLoginOfflineAllowed();
                var errorMessage = GetCannotConnectMessage(offlineConnectionAllowed, loginFromServerResult.UnhandledReason.Value);

                if (offlineConnectionAllowed)
                {
                    // The user must confirm before the credentials are checked against the local
                    // copy; declining returns false and leaves LogguedUser untouched.
                    if (await Dialogs.ConfirmAsync(AppResources.LoginPage_ConnectionOffline, errorMessage, AppResources.OK, AppResources.Cancel))
                    {
                        var loginFromLocalResult = await this.LoginFromLocal(userLogin);
                        if (loginFromLocalResult.Success)
                        {
                            this.LogguedUser = loginFromLocalResult.LogguedUser;
                            this.IsLogguedOffline = true;
                        }
                        
                        return loginFromLocalResult.Success;
                    }
                    else
                    {
                        return false;
                    }
                }

                else
                {
                    dialog.Hide();
                    await Dialogs.AlertAsync(errorMessage, AppResources.ConnectionImpossible); 
                    return false;
                }
            }
        }

        /// <summary>
        /// Maps each reason to one of two message sets: the LoginPage_ strings when offline login
        /// will be offered, the plain ones when it won't. Example: WebServiceUnavailable with
        /// offline allowed gives LoginPage_ConnectionErrorWS, and without it gives
        /// ConnectionErrorWS.
        /// </summary>
        private static string GetCannotConnectMessage(bool offlineConnectionAllowed, LoginFromServerResult.UnhandledReasonEnum unhandledReason)
        {
            if (offlineConnectionAllowed)
            {
                switch (unhandledReason)
                {
                    case LoginFromServerResult.UnhandledReasonEnum.Offline:
                        return AppResources.LoginPage_ConnectionErrorOffline;

                    case LoginFromServerResult.UnhandledReasonEnum.WebServiceReturnedAnError:
                        return AppResources.LoginPage_ConnectionErrorServer;

                    case LoginFromServerResult.UnhandledReasonEnum.WebServiceUnavailable:
                        return AppResources.LoginPage_ConnectionErrorWS;

                    default:
                        throw new NotImplementedException("Unexpected UnhandledReasonEnum '" + unhandledReason.ToString() + "'");
                }
            }

            else
            {

                switch (unhandledReason)
                {
                    case LoginFromServerResult.UnhandledReasonEnum.Offline:
                        return AppResources.ConnectionErrorOffline;

                    case LoginFromServerResult.UnhandledReasonEnum.WebServiceReturnedAnError:
                        return AppResources.ConnectionErrorServer;

                    case LoginFromServerResult.UnhandledReasonEnum.WebServiceUnavailable:
                        return AppResources.ConnectionErrorWS;

                    default:
                        throw new NotImplementedException("Unexpected UnhandledReasonEnum '" + unhandledReason.ToString() + "'");
                }
            }
        }

        /// <summary>
        /// Whatever UserLoginDao.HasBeenConnected reports; Login uses it to decide on the offline
        /// offer and IsLoginFromFingerprintAvailable uses it as one of its conditions.
        /// </summary>
        private bool IsLoginOfflineAllowed()
        {
            using (var connection = SQLiteService.CreateConnection())
            {
                var userLoginDao = new UserLoginDao(connection);
                return userLoginDao.HasBeenConnected();
            }
        }

        /// <summary>
        /// Looks up the given login and password among the stored logins, and a miss shows the
        /// invalid-credentials alert. Both outcomes are recorded through IGAService with the last
        /// argument true, where LoginFromServer passes false.
        /// </summary>
        private async Task<LoginFromLocalResult> LoginFromLocal(UserLogin userLogin)
        {
            using (var connection = SQLiteService.CreateConnection())
            {
                var userLoginDao = new UserLoginDao(connection);
                var foundLogin = userLoginDao.FindByLoginPassword(userLogin);
                bool success = (foundLogin != null);
                if (!success)
                {
                    await this.Dialogs.AlertAsync(AppResources.InvalidCredentials, AppResources.LoginFailed);
                    DependencyService.Get<IGAService>().Track_App_Connexion(false, userLogin.Login, userLogin.IdPartner, false, true);
                }
                else
                {
                    DependencyService.Get<IGAService>().Track_App_Connexion(true, userLogin.Login, userLogin.IdPartner, false, true);
                }

                return new LoginFromLocalResult(success: success, userLogin: foundLogin);
            }
        }

        /// <summary>
        /// Sends the credentials and maps the status. A 200 with every datamatrix image saves
        /// everything and succeeds; 401, 403, 404 and 406 alert and return a handled failure. A 500
        /// or any unlisted status returns unhandled with WebServiceReturnedAnError, and a 301
        /// returns null. An exception becomes an unhandled result whose reason comes from a
        /// reachability check.
        /// </summary>
        public async Task<LoginFromServerResult> LoginFromServer(UserLogin userLogin, IProgressDialog dialog, bool fingerPrintAuthenticated)
        {
            try
            {
                WebServiceResponse<UserInfoResponse> response = await this.webService.Login(userLogin);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The token is stored before the datamatrix download, so it is updated even
                    // when that download fails and the login is reported as failed.
                    this.TokenService.UpdateTokenValue(response.Data.Token);
                    DependencyService.Get<IGAService>().Track_App_Connexion(true, userLogin.Login, userLogin.IdPartner, fingerPrintAuthenticated, false);
                    // On Login success, download all needed datamatrix
                    DataMatrixFromServerResult dmResult = await GetAllDataMatrixFromServer(response.Data?.Cards);
                    // Nothing is written to the database unless every needed image is available,
                    // so a failed download leaves the previous user's data in place.
                    if (dmResult.Success)
                    {
                        // Save the login in database
                        // Save the userInfo in database
                        this.SaveUserLogin(userLogin);
                        // SaveUserInfoResponse clears the Datamatrix table, so SaveAllDataMatrix
                        // must run after it or the images just gathered would be wiped.
                        this.SaveUserInfoResponse(response.Data);
                        this.SaveAllDataMatrix(dmResult.AllDataMatrix);
                        return new LoginFromServerResult(success: true, handled: true, userLogin: userLogin, unhandledreason: null);
                    }
                    else
                    {
                        await this.Dialogs.AlertAsync(AppResources.ImpossibleToDownloadDataMatrix, AppResources.LoginFailed);
                        return new LoginFromServerResult(success: false, handled: true, userLogin: null, unhandledreason: null);
                    }

                }
                else if (response.StatusCode == HttpStatusCode.Unauthorized) // 401
                {
                    // A 401 is shown as an invalid application rather than wrong credentials; the
                    // invalid-credentials alert belongs to the 403 branch.
                    DependencyService.Get<IGAService>().Track_App_Connexion(false, userLogin.Login, userLogin.IdPartner, fingerPrintAuthenticated, false, GAConstantes.ERROR_401_MESS);
                    dialog.Hide();
                    await this.Dialogs.AlertAsync(AppResources.InvalidApplication, AppResources.LoginFailed);
                    return new LoginFromServerResult(success: false, handled: true, userLogin: null, unhandledreason: null);
                }
                else if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    DependencyService.Get<IGAService>().Track_App_Connexion(false, userLogin.Login, userLogin.IdPartner, fingerPrintAuthenticated, false, GAConstantes.EVENT_LABEL_403);
                    dialog.Hide();
                    await this.Dialogs.AlertAsync(AppResources.InvalidCredentials, AppResources.LoginFailed);
                    return new LoginFromServerResult(success: false, handled: true, userLogin: null, unhandledreason: null);
                }
                else if (response.StatusCode == HttpStatusCode.NotFound) // 404
                {
                    DependencyService.Get<IGAService>().Track_App_Connexion(false, userLogin.Login, userLogin.IdPartner, fingerPrintAuthenticated, false, GAConstantes.EVENT_LABEL_404);
                    dialog.Hide();

                    // Invalid User or webservice Unavailable
                    // We do a second call with an empty request to check wether the webservice is available or an error is returned
                    response = await this.webService.Login(new UserLogin());

                    if (response.StatusCode == HttpStatusCode.NotFound) // 404 -> Webservice Unavailable
                    {
                        await this.Dialogs.AlertAsync(AppResources.ConnectionErrorWS, AppResources.LoginFailed);
                    }
                    else
                    {   // Invalid user
                        await this.Dialogs.AlertAsync(AppResources.InvalidUser, AppResources.LoginFailed);
                    }
                    // Both 404 outcomes are handled, so Login won't offer offline access after a
                    // 404.
                    return new LoginFromServerResult(success: false, handled: true, userLogin: null, unhandledreason: null);
                }
                else if (response.StatusCode == HttpStatusCode.NotAcceptable) //406
                {
                    DependencyService.Get<IGAService>().Track_App_Connexion(false, userLogin.Login, userLogin.IdPartner, fingerPrintAuthenticated, false, GAConstantes.EVENT_LABEL_406);
                    dialog.Hide();
                    await this.Dialogs.AlertAsync(AppResources.Connection_NoGuaranteesForUser, AppResources.LoginFailed);
                    return new LoginFromServerResult(success: false, handled: true, userLogin: null, unhandledreason: null);
                }
                else if (response.StatusCode == HttpStatusCode.InternalServerError) // 500
                {
                    DependencyService.Get<IGAService>().Track_App_Connexion(false, userLogin.Login, userLogin.IdPartner, fingerPrintAuthenticated, false, GAConstantes.ERROR_500_MESS);
                    dialog.Hide();
                    // Unlike the 4xx branches, a 500 shows no alert here; it is left unhandled so
                    // that Login shows the message and may offer offline access.
                    return new LoginFromServerResult(
                        success: false,
                        handled: false,
                        unhandledreason: LoginFromServerResult.UnhandledReasonEnum.WebServiceReturnedAnError,
                        userLogin: null);
                }
                else if (response.StatusCode == HttpStatusCode.Moved) // 301
                {
                    DependencyService.Get<IGAService>().Track_App_Connexion(false, userLogin.Login, userLogin.IdPartner, fingerPrintAuthenticated, false, GAConstantes.ERROR_301_MESS);
                    dialog.Hide();
                    // Login passes this null on to its caller, and no alert is shown on this path.
                    return null;
                }
                else // autres erreurs
                {
                    DependencyService.Get<IGAService>().Track_App_Connexion(false, userLogin.Login, userLogin.IdPartner, fingerPrintAuthenticated, false, GAConstantes.ERROR_OTHER_CODE_LOGIN);
                    dialog.Hide();
                    return new LoginFromServerResult(
                        success: false,
                        handled: false,
                        unhandledreason: LoginFromServerResult.UnhandledReasonEnum.WebServiceReturnedAnError,
                        userLogin: null);
                }
            }

            catch (Exception ex)
            {
                dialog.Hide();
                Mvx.Trace(MvxTraceLevel.Diagnostic, ex.ToString());
                // The exception itself isn't inspected. If the outside host answers, the service
                // is taken as unavailable; if not, the device is taken as offline.
                if (Mvx.Resolve<IReachability>().IsHostReachable("https://www.google.com"))
                {
                    return new LoginFromServerResult(
                        success: false,
                        handled: false,
                        unhandledreason: LoginFromServerResult.UnhandledReasonEnum.WebServiceUnavailable,
                        userLogin: null);
                }
                else
                {
                    return new LoginFromServerResult(
                        success: false,
                        handled: false,
                        unhandledreason: LoginFromServerResult.UnhandledReasonEnum.Offline,
                        userLogin: null);
                }
            }
        }

        /// <summary>
        /// Builds the complete datamatrix list for the cards. Cards with an empty code are skipped,
        /// a stored entry with the same code and version is reused, and anything else is
        /// downloaded. The first failed download stops and returns failure; null cards give success
        /// with an empty list. Example: cards A (stored), empty and B (not stored) give A from the
        /// database and B downloaded, or failure at B.
        /// </summary>
        private async Task<DataMatrixFromServerResult> GetAllDataMatrixFromServer(Card[] cards)
        {
             var allDataMatrix = new System.Collections.Generic.List<Datamatrix>();
            if (cards != null)
            {
                foreach(var card in cards)
                {
                    if (!string.IsNullOrEmpty(card.Datamatrix))
                    {
                        // Check if the datamatrix already exist in the database
                        Datamatrix datamatrix = null;
                        // A short-lived connection is opened per card and closed before the await,
                        // so none is held across the network call.
                        using (var connection = this.SQLiteService.CreateConnection())
                        {
                            var dmDao = new DatamatrixDao(connection);
                            datamatrix = dmDao.GetDatamatrix(card.Datamatrix, card.DatamatrixVersion);
                        }

                        if (datamatrix == null)
                        {
                            var result = await this.webService.Datamatrix(card.Datamatrix);
                            if (result.IsSuccessStatusCode)
                            {
                                // New entries are only collected here; SaveAllDataMatrix writes
                                // them once the rest of the login succeeds.
                                datamatrix = new Datamatrix()
                                {
                                    Code = card.Datamatrix,
                                    ImageBase64 = result.Data,
                                    Version = card.DatamatrixVersion
                                };
                                allDataMatrix.Add(datamatrix);
                            }
                            else
                            {
                                return new DataMatrixFromServerResult(success: false, allDatamatrix: allDataMatrix);
                            }
                        }
                        else
                        {
                            allDataMatrix.Add(datamatrix);
                        }
                    }
                }
            }
            return new DataMatrixFromServerResult(success: true, allDatamatrix: allDataMatrix);
        }

        /// <summary>
        /// Once the sensor accepts, it replays LastLogguedUser through Login with the fingerprint
        /// flag set and returns Login's result. It returns false when the sensor is unavailable or
        /// authentication fails; a cancel is silent, and other failures show a toast.
        /// </summary>
        public async Task<bool?> LoginFromFingerprint(IProgressDialog dialog)
        {

            bool isAvailable = await CrossFingerprint.Current.IsAvailableAsync();
            if (!isAvailable)
            {
                dialog.Hide();
                var text = Device.RuntimePlatform == "iOS" ? AppResources.LoginPage_AuthenticationTouchIdUnavailable : AppResources.LoginPage_AuthenticationFingerPrintUnavailable;
                await Dialogs.AlertAsync(text, AppResources.LoginPage_Unavailable);
                return false;
            }

            var message = Device.RuntimePlatform == "iOS" ? AppResources.LoginPage_ConnectByTouchId : AppResources.LoginPage_ConnectByFingerprint;

            AuthenticationRequestConfiguration conf = new AuthenticationRequestConfiguration("", message);
            // Alternative authentication is turned off and the fallback title is blank, so the
            // prompt relies on the sensor alone; the cancel button uses the app's own Cancel text.
            conf.AllowAlternativeAuthentication = false;
            conf.FallbackTitle = "";
            conf.CancelTitle = AppResources.Cancel;

            FingerprintAuthenticationResult result = await CrossFingerprint.Current.AuthenticateAsync(conf);

            if (result.Authenticated)
            {
                return await this.Login(this.LastLogguedUser, dialog, true);
            }
            else
            {
                if (result.Status != FingerprintAuthenticationResultStatus.Canceled)
                {
                    this.Dialogs.Toast(AppResources.LoginPage_AuthenticationFingerPrintFailed);
                }
                return false;
            }

        }

        /// <summary>
        /// True only when the stored settings enable fingerprints, a user has logged in on this
        /// device before, and the sensor is available. The sensor is queried only when the second
        /// condition holds.
        /// </summary>
        public async Task<bool> IsLoginFromFingerprintAvailable()
        {
            using (var connection = this.SQLiteService.CreateConnection())
            {
                var dbsett = new DbSettingsDao(connection);
                
                // Returns whether the user has enabled the fingerprint identification 
                var settings = dbsett.GetSingleton();

                // ... and if the user has an internet connection
                // (the token can't be renewed if the user isn't connected)
                var isInternetAvailable = (this.IsLoginOfflineAllowed());   // We can have a connection even if IsLoginOfflineAllowed is true, but the opposite isn't true

                // ... and if fingerprint authentication is available on the device
                if (isInternetAvailable)
                {
                    isInternetAvailable = await CrossFingerprint.Current.IsAvailableAsync();
                }
                
                return (isInternetAvailable && settings.FingerprintEnabled);
            }
             
        }

    }
}
