/*
 * Shows the news for the current card's partner. LoadData fetches it from the web service, reports
 * HTTP failures through traces, alerts or an app update, and stores the result in News. Setting
 * News also refreshes FormattedDate. IsOnline and IsOffline are kept as opposite flags, rechecked
 * from device connectivity after each load that returns or fails with a WebServiceException.
 * TapCommand records an analytics event, then opens a news link in the system browser.
 */
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Services;
using Application = Xamarin.Forms.Application;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using System;
using System.Diagnostics;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
    /// <summary>
    /// MainNewsViewModel.
    /// </summary>
    public class MainNewsViewModel : BaseViewModel
    {
        private MainViewModel _mainViewModel;
        private News _news;
        private bool _isOnline;
        private bool _isOffline;

        #region Properties

        /// <summary>
        /// Resolved from the MvvmCross container on every access.
        /// </summary>
        public IWebService WebService
        {
            get { return Mvx.Resolve<IWebService>(); }
        }

        public MainViewModel MainViewModel
        {
            get
            {
                return _mainViewModel;
            }
            set
            {
                _mainViewModel = value;
                RaisePropertyChanged(nameof(MainViewModel));
            }
        }

        public News News
        {
            get
            {
                return _news;
            }
            set
            {
                _news = value;
                RaisePropertyChanged(nameof(News));
                RaisePropertyChanged(nameof(FormattedDate));
            }
        }

        public bool IsOnline
        {
            get
            {
                return _isOnline;
            }
            set
            {
                _isOnline = value;
                // IsOffline is always written as the inverse, so the view can bind to either flag.
                IsOffline = !value;
                RaisePropertyChanged("IsOnline");
            }
        }

        public bool IsOffline
        {
            get
            {
                return _isOffline;
            }
            set
            {
                _isOffline = value;
                RaisePropertyChanged("IsOffline");
            }
        }

        /// <summary>
        /// Throws if News is null; the constructor and LoadData always assign one.
        /// </summary>
        public string FormattedDate { get { return string.Format(AppResources.MainNews_LastUpadte, News.Date.ToString("dd/MM/yyyy")); } }

        #endregion Properties

        #region public functions

        /// <summary>
        /// Initializes a new instance of the <see cref="MainNewsViewModel"/> class.
        /// </summary>
        /// <param name="mainViewModel">The main view model.</param>
        public MainNewsViewModel(MainViewModel mainViewModel)
        {
            this.MainViewModel = mainViewModel;
            // News always has a value after construction, so FormattedDate can be read before
            // LoadData runs.
            if (News == null)
            {
                News = new News();
            }
        }

        public void LoadData()
        {
            // IsBusy is reset in the finally block, even when an exception other than
            // WebServiceException propagates.
            IsBusy = true;

            try
            {
                // MainViewModel.CurrentCard must be set, since its Id identifies the partner whose
                // news is requested.
                var request = new NewsDemand
                {
                    PartnairId = MainViewModel.CurrentCard.Id
                };
                // Blocks on the web call, run off the main thread so that its continuations do not wait for the
                // blocked main thread. Offline, the call throws and only the offline notice is shown.
                var response = System.Threading.Tasks.Task.Run(() => WebService.GetNews(request)).GetAwaiter().GetResult();
                // async void: error alerts run without being awaited, and News is assigned even
                // for non-OK responses, an empty News when the response has no data.
                HandleWSGetNews(response);
                News = response.Data ?? new News();
                // The online flag comes from the device connectivity check, not from the response
                // status.
                IsOnline = ConnectionsService.CheckConnectionInternet();
            }
            catch (WebServiceException)
            {
                IsOnline = ConnectionsService.CheckConnectionInternet();
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion public functions

        #region private functions

        private async void HandleWSGetNews(WebServiceResponse<News> response)
        {
            // The method name from two frames up the stack is used only in the trace for unhandled
            // status codes.
            var currentMethodName = new StackTrace().GetFrame(2).GetMethod().Name;
            switch (response.StatusCode)
            {
                // A moved response triggers UpdateAndReinitializeApp instead of showing an alert.
                case HttpStatusCode.Moved: // 301
                    Mvx.Trace(MvxTraceLevel.Error, $"{AppResources.Versioning_NewVersionAvailable}{AppResources.MainHospital_SendPECDemand_EndOfErrorMessage}");
                    await UpdateAndReinitializeApp(false);
                    break;
                case HttpStatusCode.BadRequest: // 400 
                    Mvx.Trace(MvxTraceLevel.Error, $"{AppResources.Common_httpCode400Message}{AppResources.MainHospital_SendPECDemand_EndOfErrorMessage}");
                    // 400, 404 and 500 each write a trace, then show the same error alert.
                    await Dialogs.AlertAsync(AppResources.MainHospital_SendDemand_ErrorCodeMessage, AppResources.MainHospital_SendDemand_ErrorCodeTitle, AppResources.OK);
                    break;
                case HttpStatusCode.NotFound: // 404
                    Mvx.Trace(MvxTraceLevel.Error, $"{AppResources.Common_httpCode404Message}{AppResources.MainHospital_SendPECDemand_EndOfErrorMessage}");
                    await Dialogs.AlertAsync(AppResources.MainHospital_SendDemand_ErrorCodeMessage, AppResources.MainHospital_SendDemand_ErrorCodeTitle, AppResources.OK);
                    break;
                case HttpStatusCode.InternalServerError:
                    Mvx.Trace(MvxTraceLevel.Error, $"{AppResources.Common_httpCode500Message}{AppResources.MainHospital_SendPECDemand_EndOfErrorMessage}");
                    await Dialogs.AlertAsync(AppResources.MainHospital_SendDemand_ErrorCodeMessage, AppResources.MainHospital_SendDemand_ErrorCodeTitle, AppResources.OK);
                    break;
                case HttpStatusCode.OK:
                    break;
                default:
                    Mvx.Trace(MvxTraceLevel.Error, string.Format(AppResources.Common_UnManagedErrorCode, response.StatusCode, currentMethodName));
                    break;
            }
        }

        /// <summary>
        /// Only absolute URIs pass, so a bare host name needs the scheme added first.
        /// </summary>
        private bool IsValidUri(string uri) =>
            Uri.TryCreate(uri, UriKind.Absolute, out _);
        #endregion private functions

        #region commands

        public ICommand TapCommand
        {
            get
            {
                // A new Command is built on every read of TapCommand.
                return new Command<string>(async url =>
                {
                    // The event is tracked before the URL is checked, so taps on empty or invalid
                    // links are counted too.
                    DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_BUTTON, GAConstantes.EVENT_ACTION_LINKNEWS, null);
                    try
                    {
                        if (!string.IsNullOrEmpty(url))
                        {
                            if (!url.Trim().StartsWith("http", StringComparison.OrdinalIgnoreCase))
                            {
                                url = "http://" + url;
                            }
                            // A URL that is still not absolute after prefixing is ignored without
                            // any message.
                            if (IsValidUri(url))
                            {
                                // Exceptions from opening the browser are caught and discarded by
                                // the surrounding catch.
                                await Xamarin.Essentials.Browser.OpenAsync(new Uri(url));
                            }
                        }
                    }
                    catch (Exception) { }
                });
            }
        }

        #endregion commands
    }
}
