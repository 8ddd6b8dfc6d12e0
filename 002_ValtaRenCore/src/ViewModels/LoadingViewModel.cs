/*
 * Drives the startup screen. Constructing the model initialises the local database.
 * LoadPartnersFromWS then fetches partners from the web service, stores them, and picks the next
 * screen. Navigation is not done directly: the model sends MessagingCenter messages keyed by the
 * string constants, with this type as sender, and subscribers react to them. If the user has
 * connected before, every outcome except a failed update leads to the login message, even when the
 * fetch fails. Only first-time users receive the error message.
 */
using Plugin.Media;
using Acr.UserDialogs;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using System.Net;
using System.Threading.Tasks;
using ValtaRen.Core.Services;
using Xamarin.Forms;
using System;
using MvvmCross.Core.ViewModels;
using ValtaRen.Core.Model;
using ValtaRen.Core.Database;
using ValtaRen.Core.Security.Data;
using ValtaRen.Core.Resources;

namespace ValtaRen.Core.ViewModels
{
    public class LoadingViewModel : BaseMvxViewModel
    {
        public const string MessageGotoPageStart = "GOTO_PAGE_START";
        public const string MessageGotoPageLogin = "GOTO_PAGE_LOGIN";
        public const string MessageGotoPageTutorial = "GOTO_PAGE_TUTORIAL";
        public const string MessageGotoPageError = "GOTO_PAGE_ERROR";

        public static IConfigurationSettings ConfigurationSettings
        {
            get { return Mvx.GetSingleton<IConfigurationSettings>(); }
        }

        string _image = "splashscreen_background.png";
        public string Image { get { return _image; } }

        public Color ElementsColor
        {
            get { return ConfigurationSettings.IsMB ? (Color)Application.Current.Resources["partnerSecondaryColor"] : (Color)Application.Current.Resources["colorDarkGrey"]; }
        }
        public LoadingViewModel()
        { 
            // The constructor blocks until database initialisation finishes, so the partner reload
            // in LoadPartnersFromWS runs against an initialised database.
            Task.Run(() => SQLiteService.InitializeDB()).Wait();
                      
        }

        public async Task LoadPartnersFromWS()
        {
            IsBusy = true;
            try
            {
                // Three outcomes are handled: OK stores the data, Moved triggers the
                // version-update path, and any other status is treated as a service failure while
                // online.
                WebServiceResponse<Partner[]> responsePartenaires = await Mvx.Resolve<IWebService>().Partenaires();
                if (responsePartenaires.StatusCode == HttpStatusCode.OK)
                {
                    using (SQLiteConnectionSecure connexion = SQLiteService.CreateConnection())
                    {
                        PartnerDao partenairesDB = new PartnerDao(connexion);
                        // Partner names are upper-cased before storage. Code that compares partner
                        // names therefore sees the stored upper-case form.
                        foreach (Partner partner in responsePartenaires.Data)
                        {
                            partner.Name = partner.Name.ToUpper();
                        }
                        partenairesDB.ReloadPartners(responsePartenaires.Data);
                    }
                   
                    ShowNextPage();
                    
                }
                else if (responsePartenaires.StatusCode == HttpStatusCode.Moved)
                {
                    // Reaching the update path means the service answered, so if the update fails,
                    // the failure is reported as online.
                    await HandleBadVersion();
                }
                else
                {
                    HandleWebserviceFailed(true);
                }
            }
            catch (ApplicationException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other exception is logged. The reachability of an external host then decides
                // which error text a first-time user sees.
                BaseViewModel.LogTrace("Handled exception : " + ex.ToString(), MvxTraceLevel.Diagnostic);
                bool isOnline = Mvx.Resolve<IReachability>().IsHostReachable("https://www.google.com");
                HandleWebserviceFailed(isOnline);
            }
            finally
            {
                IsBusy = false;
            }
        }

        async Task HandleBadVersion()
        {
            // A false result from the update routine falls back to the normal failure handling,
            // with the connection assumed online.
            if (!await new BaseViewModel().UpdateAndReinitializeApp(true))
            {
                HandleWebserviceFailed(true);
            }
        }

        void HandleWebserviceFailed(bool isOnline)
        {
            // A user who connected before is sent to login despite the failure. A first-time user
            // gets an error screen whose text tells a service error apart from being offline.
            bool hasBeenConnected = BaseViewModel.HasBeenConnected();
            //show login
            if (hasBeenConnected)
            {
                // route to the login page
                ShowNextPage();
            }
            else
            {
                //show error
                string errorMessage = isOnline ? AppResources.ConnectionErrorWS : AppResources.ConnectionErrorOffline;
                ShowErrorPage(errorMessage);
            }
        }

        void ShowErrorPage(string errorMessage)
        {
            MessagingCenter.Send<LoadingViewModel, string>(this, MessageGotoPageError, errorMessage);
        }

        public void ShowNextPage()
        {
            // The login message carries the last logged-in user. The start message carries no
            // payload, so its subscribers must use the single-type Send signature.
            bool hasBeenConnected = BaseViewModel.HasBeenConnected();
            //show login
            if (hasBeenConnected)
            {
                var user = Mvx.Resolve<ILoginService>().LastLogguedUser;
                MessagingCenter.Send<LoadingViewModel, UserLogin>(this, MessageGotoPageLogin, user);
            }
            else
            {
                MessagingCenter.Send<LoadingViewModel>(this, MessageGotoPageStart);
            }
        }
    }
}
