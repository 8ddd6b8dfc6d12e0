/*
 * Shows a summary of the hospitalization taken from MainHospitalViewModel.Hospitalization and
 * sends that request on confirmation. The display properties read the shared MainHospitalViewModel
 * on each access. ConfirmCommand calls the web service and hands the HTTP status to a handler,
 * which shows a confirmation and goes home on OK. For the known error codes it logs a warning and
 * shows a generic error. Moved starts the app update.
 */
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Controls;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Services;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Plugin.Permissions;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Serialization;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
    public class ConfirmHospitalViewModel : BaseViewModel
    {
        MainHospitalViewModel _mainHospitalViewModel;

        /// <summary>
        /// Resolved from the container on each access, not cached.
        /// </summary>
        public IWebService WebService => Mvx.Resolve<IWebService>();

        public INavigation Navigation { get; set; }

        public MainHospitalViewModel MainHospitalViewModel
        {
            get { return _mainHospitalViewModel; }
            set
            {
                _mainHospitalViewModel = value;
                RaisePropertyChanged("MainHospitalViewModel");
            }
        }

        public Color PartnerMainColor => (Color)Application.Current.Resources["renvefenMainColor"];

        /// <summary>
        /// Never assigned in this class; the send below, like the display properties, uses
        /// MainHospitalViewModel.Hospitalization.
        /// </summary>
        public Hospitalization Hospitalization { get; set; }

        /// <summary>
        /// Combines the current beneficiary's name, the INSEE value with its key, and the birth
        /// date in the current culture's short date format. "né" gets an extra "e" when the INSEE
        /// value begins with "2".
        /// </summary>
        public string PersonneHospitalisee => $"{MainHospitalViewModel.MainViewModel.CurrentBeneficiary.Name} ({MainHospitalViewModel.Hospitalization.INSEE} {MainHospitalViewModel.Hospitalization.InseeKey}){Environment.NewLine}né{(MainHospitalViewModel.Hospitalization.INSEE.StartsWith("2") ? "e" : "")} le {MainHospitalViewModel.Hospitalization.BirthDate.ToString("d", CultureInfo.CurrentCulture)}";

        public string AdmissionLabel
        {
            get
            {
                // Compares dates only. An admission before today gives the previous-date label,
                // and today or later gives the future-date label.
                return (MainHospitalViewModel.Hospitalization.AdmissionDate.Date < DateTime.Today) ? AppResources.ConfirmHospital_PreviousDate : AppResources.ConfirmHospital_FutureDate;
            }
        }

        public string DateHospitalisation => $"le {MainHospitalViewModel.Hospitalization.AdmissionDate.ToString("d", CultureInfo.CurrentCulture)}";
        public string NomEtablissement => $"{MainHospitalViewModel.Hospitalization.SelectedInstitution.Name}";
        public string Departement => $"{MainHospitalViewModel.Hospitalization.SelectedDepartment.ToString()}";
        public string TypeActe => $"{MainHospitalViewModel.Hospitalization.SelectedActivity.Name}";

        /// <summary>
        /// Whitespace-only addresses count as no mail, so PhraseMail then shows the no-copy text.
        /// </summary>
        public bool IsShowMail => (!string.IsNullOrWhiteSpace(MainHospitalViewModel.Hospitalization.MailForCopy));

        public string PhraseMail => !IsShowMail ? AppResources.ConfirmHospital_NoMailForCopy : AppResources.ConfirmHospital_ChosenMailIs;
        public string MailRenseigne => $"{MainHospitalViewModel.Hospitalization.MailForCopy}";

        public ICommand ConfirmCommand { get; }

        public ConfirmHospitalViewModel(MainHospitalViewModel mainHospitalViewModel, INavigation navigation)
        {
            MainHospitalViewModel = mainHospitalViewModel;
            Navigation = navigation;

            // Built once, so the same command instance is bound for the view model's lifetime.
            ConfirmCommand = new Command(SendHospitalizationDemand);
        }

        /// <summary>
        /// IsBusy is reset in finally whether the request or the status handling completes or
        /// throws.
        /// </summary>
        private async void SendHospitalizationDemand()
        {
            DependencyService.Get<IGAService>().Track_App_Event(GAConstantes.EVENT_TYPE_BUTTON, GAConstantes.EVENT_ACTION_SENDPECHOSPITALIZATION);

            IsBusy = true;

            try
            {
                WebServiceResponse<string> response = await WebService.SendHospitalizationDemand(MainHospitalViewModel.Hospitalization);

                await HandleWSSendHospitalizationDemand(response);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task HandleWSSendHospitalizationDemand(WebServiceResponse<string> response)
        {
            // The name is taken from the stack frame two levels up and is used only in the warning
            // for an unlisted status code.
            var strMethodNameCalled = new StackTrace().GetFrame(2).GetMethod().Name;

            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                    await Dialogs.AlertAsync(AppResources.MainHospital_HospitalizationCareSent_Text, AppResources.Confirmation, AppResources.OK);

                    MainHospitalViewModel.MainViewModel.GoToHomePage(Navigation);
                    break;
                // The 400, 401, 404 and 500 cases each log their own code message but show the
                // same generic error dialog, and the user stays on the page.
                case HttpStatusCode.BadRequest:
                    Mvx.Trace(MvxTraceLevel.Warning, AppResources.Common_httpCode400Message + AppResources.MainHospital_SendPECDemand_EndOfErrorMessage);
                    await Dialogs.AlertAsync(AppResources.MainHospital_SendDemand_ErrorCodeMessage, AppResources.MainHospital_SendDemand_ErrorCodeTitle, AppResources.OK);
                    break;
                case HttpStatusCode.Unauthorized:
                    Mvx.Trace(MvxTraceLevel.Warning, AppResources.Common_httpCode401Message + AppResources.MainHospital_SendPECDemand_EndOfErrorMessage);
                    await Dialogs.AlertAsync(AppResources.MainHospital_SendDemand_ErrorCodeMessage, AppResources.MainHospital_SendDemand_ErrorCodeTitle, AppResources.OK);
                    break;
                case HttpStatusCode.NotFound:
                    Mvx.Trace(MvxTraceLevel.Warning, AppResources.Common_httpCode404Message + AppResources.MainHospital_SendPECDemand_EndOfErrorMessage);
                    await Dialogs.AlertAsync(AppResources.MainHospital_SendDemand_ErrorCodeMessage, AppResources.MainHospital_SendDemand_ErrorCodeTitle, AppResources.OK);
                    break;
                case HttpStatusCode.InternalServerError:
                    Mvx.Trace(MvxTraceLevel.Warning, AppResources.Common_httpCode500Message + AppResources.MainHospital_SendPECDemand_EndOfErrorMessage);
                    await Dialogs.AlertAsync(AppResources.MainHospital_SendDemand_ErrorCodeMessage, AppResources.MainHospital_SendDemand_ErrorCodeTitle, AppResources.OK);
                    break;
                case HttpStatusCode.Moved:
                    Mvx.Trace(MvxTraceLevel.Warning, AppResources.Versioning_NewVersionAvailable + AppResources.MainHospital_SendPECDemand_EndOfErrorMessage);
                    await UpdateAndReinitializeApp(false);
                    break;
                // Any other status code is only traced, with the code and the calling method's
                // name; the user sees no dialog.
                default:
                    Mvx.Trace(MvxTraceLevel.Warning, string.Format(AppResources.Common_UnManagedErrorCode, response.StatusCode, strMethodNameCalled));
                    break;
            }
        }
    }
}
