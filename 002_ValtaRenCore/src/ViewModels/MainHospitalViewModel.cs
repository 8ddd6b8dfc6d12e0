/*
 * Backs a hospitalization request form: the user picks an admission date, searches and picks a
 * department, which loads institutions from a web service, then picks an institution and one of
 * its activities. Each picker setter writes its choice into a shared Hospitalization object and
 * calls UpdateFieldsToActivate, which enables the next pickers and the send button from that
 * object's state. Institution loading builds an InstitutionsDemand from the current beneficiary
 * and card held by MainViewModel, and it blocks until the web call returns. Sending copies
 * beneficiary data into Hospitalization and pushes a confirmation page that receives this view
 * model.
 */
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
    public class MainHospitalViewModel : BaseViewModel
    {
        private MainViewModel _mainViewModel;
        private ValtaRen.Core.Model.Hospitalization _hospitalization;
        /// <summary>
        /// Null and DateTime.MinValue both mean that no admission date is chosen; the getter turns
        /// either into null.
        /// </summary>
        private DateTime? _admissionDate = null;
        private ObservableCollection<ValtaRen.Core.Model.Department> _departments;
        private ValtaRen.Core.Model.Department _selectedDepartment;
        private List<ValtaRen.Core.Model.Institution> _institutions;
        private ValtaRen.Core.Model.Institution _selectedInstitution;
        private ValtaRen.Core.Model.InstitutionActivity _selectedNatureOfHospitalization;
        private string _mailToSendCopy;
        private bool _isDepartmentPickerVisible = false;
        private bool _isInstitutionPickerEnabled = false;
        private bool _isNatureOfHospitalizationPickerEnabled = false;
        private bool _isEmailAdressValid = false;
        private bool _isSendButtonEnabled = false;
        private bool _isChecked;
        /// <summary>
        /// Public field, set to false once a department search returns at least one result; it
        /// raises no change notification.
        /// </summary>
        public bool IsDptSearchActivated = true;
        public bool? ResetForm { get; set; } = true;
        
        public MainHospitalViewModel
        (
            MainViewModel mainViewModel,
            INavigation navigation

        )

        {
            MainViewModel = mainViewModel;

            // Hospitalization must exist before the setters below run, since each one writes into
            // it and UpdateFieldsToActivate reads it.
            Hospitalization = new ValtaRen.Core.Model.Hospitalization();
            InstitutionsDemand = new ValtaRen.Core.Model.InstitutionsDemand();

            SelectedInstitution = null;
            SelectedDepartment = null;
            SelectedNatureOfHospitalization = null;

            // Setting null stores DateTime.MinValue in Hospitalization.AdmissionDate, so the form
            // starts with sending disabled.
            AdmissionDate = null;

            Navigation = navigation;
        }

        /// <summary>
        /// Constructor to pre-fill inputs if already completed before something was wrong
        /// </summary>
        public MainHospitalViewModel
        (
            MainViewModel mainViewModel,
            Model.Department selectedDepartment,
            Model.Institution selectedInstitution,
            INavigation navigation) : this(mainViewModel, navigation)
        {
            // The institution is set first. The department setter then loads the institution list
            // from the web service, which needs MainViewModel's current beneficiary and card, and
            // it leaves SelectedInstitution as it is.
            SelectedInstitution = selectedInstitution;
            SelectedDepartment = selectedDepartment;
        }


        /// <summary>
        /// Both services are resolved from the MvvmCross container on every read and are not
        /// cached.
        /// </summary>
        public IApiGeoService ApiGeoService => Mvx.Resolve<IApiGeoService>();
        public IWebService WebService => Mvx.Resolve<IWebService>();
        public INavigation Navigation { get; set; }

        /// <summary>
        /// These values are recomputed from the local clock on each read.
        /// </summary>
        public DateTime TodayDate => DateTime.Now;

        public DateTime ThirtyDaysLater => DateTime.Now.AddDays(30);

        public MainViewModel MainViewModel
        {
            get { return _mainViewModel; }
            set { _mainViewModel = value; RaisePropertyChanged(() => MainViewModel); }
        }

        public ValtaRen.Core.Model.Hospitalization Hospitalization
        {
            get { return _hospitalization; }
            set { _hospitalization = value; }
        }

        /// <summary>
        /// Chooses between two application resource colors by the send button state;
        /// UpdateFieldsToActivate raises this property so the color follows every re-evaluation.
        /// </summary>
        public Color PartnerMainColor
        {
            get
            {
                if (IsSendButtonEnabled)
                {
                    return (Color)Xamarin.Forms.Application.Current.Resources["renvefenMainColor"];
                }
                else
                {
                    return (Color)Xamarin.Forms.Application.Current.Resources["renvefenLightGreyTextColor"];
                }
            }
        }
        public DateTime? AdmissionDate
        {
            get
            {
                // A model date of MinValue is reported as null, so the picker shows no date.
                if (_admissionDate == null || _admissionDate == DateTime.MinValue)
                {
                    return null;
                }
                else return _admissionDate;
            }

            set
            {
                _admissionDate = value;

                // A null date is stored as MinValue (not set), so clearing the picker disables
                // sending.
                Hospitalization.AdmissionDate = _admissionDate ?? DateTime.MinValue;

                RaisePropertyChanged(() => AdmissionDate);

                UpdateFieldsToActivate();
            }
        }
        public ObservableCollection<ValtaRen.Core.Model.Department> Departments
        {
            get { return _departments; }
            set { _departments = value; RaisePropertyChanged(() => Departments); }
        }
        public ValtaRen.Core.Model.Department SelectedDepartment
        {
            get
            {
                return _selectedDepartment;

            }

            set
            {
                _selectedDepartment = value;

                // Only a non-null department is copied into Hospitalization and triggers a
                // synchronous institution load; assigning null leaves
                // Hospitalization.SelectedDepartment unchanged.
                if (_selectedDepartment != null)
                {
                    Hospitalization.SelectedDepartment = _selectedDepartment;

                    LoadInstitutions();
                }

                RaisePropertyChanged(() => SelectedDepartment);

                UpdateFieldsToActivate();
            }
        }
        public List<ValtaRen.Core.Model.Institution> Institutions
        {
            get { return _institutions; }
            set { _institutions = value; RaisePropertyChanged(() => Institutions); }
        }
        public ValtaRen.Core.Model.Institution SelectedInstitution
        {
            get
            {
                return _selectedInstitution;

            }

            set
            {
                _selectedInstitution = value;

                // Null is mirrored into the model as well, so clearing the institution disables
                // the activity picker on the next re-evaluation.
                if (_selectedInstitution != null)
                {
                    Hospitalization.SelectedInstitution = _selectedInstitution;
                }
                else
                {
                    Hospitalization.SelectedInstitution = null;
                }

                RaisePropertyChanged(() => SelectedInstitution);

                UpdateFieldsToActivate();
            }
        }
        /// <summary>
        /// Read straight from the selected institution's Activities list; null when no institution
        /// is chosen.
        /// </summary>
        public List<ValtaRen.Core.Model.InstitutionActivity> NaturesOfHospitalization => SelectedInstitution?.Activities;        
        public ValtaRen.Core.Model.InstitutionActivity SelectedNatureOfHospitalization
        {
            get
            {
                return _selectedNatureOfHospitalization;
            }

            set
            {
                _selectedNatureOfHospitalization = value;
                if (_selectedNatureOfHospitalization != null)
                {
                    Hospitalization.SelectedActivity = _selectedNatureOfHospitalization;
                }
                else
                {
                    Hospitalization.SelectedActivity = null;
                }

                RaisePropertyChanged(() => SelectedNatureOfHospitalization);

                UpdateFieldsToActivate();
            }
        }
        /// <summary>
        /// The setter neither notifies nor re-evaluates the form; address validity reaches the send
        /// button through IsEmailAdressValid instead.
        /// </summary>
        public string MailToSendCopy
        {
            get { return _mailToSendCopy; }
            set { _mailToSendCopy = value; }
        }

        public ValtaRen.Core.Model.InstitutionsDemand InstitutionsDemand { get; set; }
        public bool IsInstitutionPickerEnabled
        {
            get { return _isInstitutionPickerEnabled; }
            set { _isInstitutionPickerEnabled = value; RaisePropertyChanged(() => IsInstitutionPickerEnabled); }
        }
        public bool IsNatureOfHospitalizationPickerEnabled
        {
            get { return _isNatureOfHospitalizationPickerEnabled; }
            set { _isNatureOfHospitalizationPickerEnabled = value; RaisePropertyChanged(() => IsNatureOfHospitalizationPickerEnabled); }
        }
        public bool IsEmailAdressValid
        {
            get { return _isEmailAdressValid; }
            // Validity is set from outside this class, and each change re-evaluates the send
            // button.
            set { _isEmailAdressValid = value; RaisePropertyChanged(() => IsEmailAdressValid); UpdateFieldsToActivate(); }
        }
        public bool IsSendButtonEnabled
        {
            get { return _isSendButtonEnabled; }
            set { _isSendButtonEnabled = value; RaisePropertyChanged(() => IsSendButtonEnabled); }
        }
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; RaisePropertyChanged(() => IsChecked);  UpdateFieldsToActivate(); }
        }

        /// <summary>
        /// A new Command is built on every read, and it does nothing unless the send button is
        /// enabled when it runs.
        /// </summary>
        public ICommand SendPEC
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsSendButtonEnabled)
                    {
                        await SendHospitalizationDemand(IsChecked);
                    }                    
                    
                });
            }
        }

        public string AdmissionDateLabel => AppResources.MainHospital_AdmissionDate;
        public string DepartmentLabel => AppResources.MainHospital_Department;
        public string InstitutionLabel => AppResources.MainHospital_Institution;
        public string NatureLabel => AppResources.MainHospital_Nature;
        public string DateFormat => "dd-MM-yyyy";
        /// <summary>
        /// Sending needs a date, a department, an institution and a non-blank
        /// NatureOfHospitalization text in the model; the email check applies only when the copy
        /// box is ticked. For example, with all four present and IsChecked false, sending is
        /// enabled whatever IsEmailAdressValid holds; with IsChecked true and IsEmailAdressValid
        /// false, it is disabled.
        /// </summary>
        private void UpdateFieldsToActivate()
        {
            IsInstitutionPickerEnabled = Hospitalization.SelectedDepartment != null;
            IsNatureOfHospitalizationPickerEnabled = Hospitalization.SelectedInstitution != null;
            IsSendButtonEnabled = Hospitalization.AdmissionDate != DateTime.MinValue
                                && IsInstitutionPickerEnabled
                                && IsNatureOfHospitalizationPickerEnabled
                                && ( (IsChecked && IsEmailAdressValid) || !IsChecked)
                                && !string.IsNullOrWhiteSpace(Hospitalization.NatureOfHospitalization);

            RaisePropertyChanged(() => PartnerMainColor);
        }

        /// <summary>
        /// Uses the entered characters in the department search field to find the correct departments
        /// 
        /// It has to have a minimum of characters entered before it is called to prevent calling it with not enough information
        /// (which would search through all available departments)
        /// </summary>
        /// <param name="enteredCharactersDpt">the characters entered in the field</param>
        internal async Task<int> UpdateDepartments(string enteredCharactersDpt)
        {
            // The list and the selection are cleared before the search; setting SelectedDepartment
            // to null starts no institution load.
            Departments = null;
            SelectedDepartment = null;
            WebServiceResponse<List<Model.Department>> response = await this.ApiGeoService.UpdateDepartments(enteredCharactersDpt);

            // Results are shown sorted by DepartmentCode.
            Departments = new ObservableCollection<Model.Department>(from dpt in response.Data orderby dpt.DepartmentCode select dpt);

            if (Departments != null && Departments.Count > 0) IsDptSearchActivated = false; //When we have at least one department, we deactivate the search criteria area from the view

            // A single match is selected at once, which loads its institutions before the count is
            // returned; the count lets the caller tell none, one or several results apart.
            if (Departments.Count == 1) //If we have only one department we make it our selected department
            {
                SelectedDepartment = Departments.FirstOrDefault();
                enteredCharactersDpt = SelectedDepartment.ToString();
                
            }

            return Departments.Count; // returns the count of available departments
        }


        public void LoadInstitutions()
        {
            // IsBusy is reset in finally, so an exception from building the demand or from the web
            // call does not leave the busy state on.
            IsBusy = true;
            try
            {
                FillInstitutionsDemand();
                // .Result blocks the calling thread until the web call ends; the call runs off the main
                // thread so that its continuations do not wait for the blocked main thread.
                WebServiceResponse<GetInstitutionsResponse> response = Task.Run(() => WebService.GetInstitutionsForBeneficiary(InstitutionsDemand)).Result;

                // Not awaited, so any error dialog is shown without waiting before Institutions is
                // read from the response; an error response has no Data and leaves no institution.
                HandleWSGetinstitutions(response);

                Institutions = response.Data?.Institutions;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// used if already selected, we dont want to keep the whole selection
        /// we just want to update it
        /// </summary>
        private void LoadInstitutions(ValtaRen.Core.Model.Institution selectedInstitution)
        {
            IsBusy = true;
            try
            {
                FillInstitutionsDemand();

                WebServiceResponse<GetInstitutionsResponse> response = Task.Run(() => WebService.GetInstitutionsForBeneficiary(InstitutionsDemand)).Result;

                // The picker list is replaced by a one-item list that holds the same institution
                // object, and that object's Activities are updated in place.
                Institutions = new List<ValtaRen.Core.Model.Institution>();

                // Only the activities of the already chosen institution are refreshed, matched by
                // Finess; with no match, or an error response without Data, they become null.
                selectedInstitution.Activities = response.Data?.Institutions.FirstOrDefault(i => i.Finess == selectedInstitution.Finess)?.Activities;
                Institutions.Add(selectedInstitution);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Spaces are removed from the INSEE number, then the first 13 characters become INSEE and
        /// the next two become the key. For example, "1 85 05 78 006 084 36" gives "1850578006084"
        /// and "36". Fewer than 15 characters after stripping makes Substring throw.
        /// </summary>
        private void FillInstitutionsDemand()
        {
            var insee = MainViewModel.CurrentBeneficiary.INSEE.Replace(" ", "");
            InstitutionsDemand.INSEE = insee.Substring(0, 13);
            InstitutionsDemand.InseeKey = insee.Substring(13, 2);

            // The birth date must be in dd/MM/yyyy, so "07/03/1985" reads as 7 March 1985. Any
            // other format, or a non-numeric birth rank, makes ParseExact or int.Parse throw.
            InstitutionsDemand.BirthDate = DateTime.ParseExact(MainViewModel.CurrentBeneficiary.BirthDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            InstitutionsDemand.BirthRank = int.Parse(MainViewModel.CurrentBeneficiary.BirthRank);
            InstitutionsDemand.CreationDate = DateTime.Now;
            // When no admission date is chosen, this is DateTime.MinValue.
            InstitutionsDemand.AdmissionDate = Hospitalization.AdmissionDate;
            InstitutionsDemand.MembershipCode = MainViewModel.CurrentCard.AdherentNumber;
            InstitutionsDemand.SelectedDepartment = SelectedDepartment;
            InstitutionsDemand.MutualCode = 123456;
        }

        /// <summary>
        /// Hospitalization is filled before the push because the confirmation page receives this
        /// view model and reads its data.
        /// </summary>
        internal async Task SendHospitalizationDemand(bool isChecked)
        {
            FillHospitalization(IsChecked);
            await Navigation.PushAsync(new ConfirmHospitalPage(this));
        }

        private void FillHospitalization(bool isChecked)
        {
            Hospitalization.BirthDate = DateTime.ParseExact(MainViewModel.CurrentBeneficiary.BirthDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            Hospitalization.BirthRank = int.Parse(MainViewModel.CurrentBeneficiary.BirthRank);
            Hospitalization.CreationDate = DateTime.Now;

            var insee = MainViewModel.CurrentBeneficiary.INSEE.Replace(" ", "");
            Hospitalization.INSEE = insee.Substring(0, 13);
            Hospitalization.InseeKey = insee.Substring(13, 2);

            Hospitalization.MembershipCode = MainViewModel.CurrentCard.AdherentNumber;
            Hospitalization.UserCode = MainViewModel.CurrentCard.AMCNumber.Replace(" ", "");

            // With the copy box ticked, a missing address becomes an empty string; with it
            // unticked, MailForCopy is null.
            if (isChecked)
            {
               Hospitalization.MailForCopy = MailToSendCopy ?? "";
            }
            else
            {
               Hospitalization.MailForCopy = null;
            }
        }
        private async Task HandleWSGetinstitutions<T>(WebServiceResponse<T> response)
        {
            // A method name is read from two frames up the call stack and is used only in the
            // trace for unhandled status codes.
            string currentMethodName = new System.Diagnostics.StackTrace().GetFrame(2).GetMethod().Name;
            switch (response.StatusCode)
            {
                // Statuses 400, 401, 404 and 500 each log their own message but show the same
                // alert.
                case HttpStatusCode.BadRequest:
                    Mvx.Trace(MvxTraceLevel.Error, $"{AppResources.Common_httpCode400Message}{AppResources.MainHospital_GetInstitutions_EndOfErrorMessage}");
                    await Dialogs.AlertAsync(AppResources.MainHospital_SendDemand_ErrorCodeMessage, AppResources.MainHospital_SendDemand_ErrorCodeTitle, AppResources.OK); break;
                case HttpStatusCode.Unauthorized:
                    Mvx.Trace(MvxTraceLevel.Error, $"{AppResources.Common_httpCode401Message}{AppResources.MainHospital_GetInstitutions_EndOfErrorMessage}");
                    await Dialogs.AlertAsync(AppResources.MainHospital_SendDemand_ErrorCodeMessage, AppResources.MainHospital_SendDemand_ErrorCodeTitle, AppResources.OK); break;
                case HttpStatusCode.NotFound:
                    Mvx.Trace(MvxTraceLevel.Error, $"{AppResources.Common_httpCode404Message}{AppResources.MainHospital_GetInstitutions_EndOfErrorMessage}");
                    await Dialogs.AlertAsync(AppResources.MainHospital_SendDemand_ErrorCodeMessage, AppResources.MainHospital_SendDemand_ErrorCodeTitle, AppResources.OK); break;
                case HttpStatusCode.InternalServerError:
                    Mvx.Trace(MvxTraceLevel.Error, $"{AppResources.Common_httpCode500Message}{AppResources.MainHospital_GetInstitutions_EndOfErrorMessage}");
                    await Dialogs.AlertAsync(AppResources.MainHospital_SendDemand_ErrorCodeMessage, AppResources.MainHospital_SendDemand_ErrorCodeTitle, AppResources.OK); break;
                // A Moved status logs the new-version message and calls
                // UpdateAndReinitializeApp(false) instead of showing an alert.
                case HttpStatusCode.Moved:
                    Mvx.Trace(MvxTraceLevel.Error, $"{AppResources.Versioning_NewVersionAvailable}{AppResources.MainHospital_GetInstitutions_EndOfErrorMessage}");
                    await UpdateAndReinitializeApp(false); break;
                case HttpStatusCode.OK: break;
                // Any other non-OK status is only traced, with the status code and the method
                // name.
                default:
                    Mvx.Trace(MvxTraceLevel.Error, string.Format(AppResources.Common_UnManagedErrorCode, response.StatusCode, currentMethodName));
                    break;
            }
        }
    }
}
