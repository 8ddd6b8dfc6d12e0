/*
 * Runs a hospitalization request form. Typing in the department search is throttled, then searched
 * through the view model, and matches fill a list. Tapping a match fills the search bar, and the
 * chosen institution fills the nature-of-hospitalization picker. A regex sets the email-validity
 * flag. Each time the page appears, the ResetForm flag decides whether the form is cleared or the
 * department and institution passed to the constructor are restored. After that the flag is set so
 * the next appearance clears the form.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Model;
using ValtaRen.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValtaRen.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainHospitalView : BaseContentPage
    {
        public MainHospitalViewModel ViewModel { get; set; }
        /// <summary>
        /// Holds the token source of the pending delayed search. Each keystroke swaps in a new
        /// source and cancels the old one.
        /// </summary>
        private CancellationTokenSource throttleCts = new CancellationTokenSource();
        public MainHospitalView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to this() so the XAML controls exist before the view model is bound.
        /// </summary>
        public MainHospitalView(MainViewModel mainViewModel): this()
        {
            //Binding
            ViewModel = new MainHospitalViewModel(mainViewModel, Navigation);
            BindingContext = ViewModel;
        }
        /// <summary>
        /// Used to reopen the form with a department and institution already chosen. A false
        /// resetForm makes OnAppearing restore them instead of clearing them.
        /// </summary>
        public MainHospitalView(MainViewModel mainViewModel, Department selectedDepartment, Institution selectedInstitution, bool resetForm): this()
        {
            //Binding
            ViewModel = new MainHospitalViewModel(mainViewModel, selectedDepartment, selectedInstitution, Navigation);
            ViewModel.ResetForm = resetForm;
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DependencyService.Get<IGAService>().Track_App_Page("DemandePECHospitalisation");
            try
            {
                // A true flag clears the date and search text and replaces the view model with a
                // fresh one built from the same MainViewModel. Any exception in this block is
                // swallowed, so the page still appears.
                if (ViewModel.ResetForm.HasValue && ViewModel.ResetForm.Value)
                {
                    dateOfAdmission_DatePicker.NullableDate = null;
                    this.departmentSearchBar.Text = null;
                    this.ViewModel = new MainHospitalViewModel(ViewModel.MainViewModel, Navigation);
                }
                else
                {
                    // An explicit false restores the list selection, the search text and the
                    // institution by matching Finess. If no institution matches, FirstOrDefault
                    // gives null and IndexOf returns -1, which leaves the picker unselected.
                    if (ViewModel.ResetForm.HasValue && !ViewModel.ResetForm.Value)
                    {
                        this.departmentsListView.SelectedItem = ViewModel.SelectedDepartment;
                        departmentSearchBar.Text = ViewModel.SelectedDepartment.ToString();
                        ChooseInstitution_Picker.SelectedIndex = ViewModel.Institutions.IndexOf(ViewModel.Institutions.FirstOrDefault(i => i.Finess == ViewModel.SelectedInstitution.Finess));
                    }
                    // Reached whether the flag was false or unset, so a later appearance, for
                    // example after returning from a pushed page, resets the form.
                    ViewModel.ResetForm = true;
                }
                // Rebinds because the view model may have been replaced above.
                this.BindingContext = ViewModel;
            }
            catch (Exception)
            {
            }
        }

        void DateOfAdmission_DatePicker_Unfocused(object sender, FocusEventArgs e)
        {
            if (Xamarin.Forms.Device.RuntimePlatform == "Android")
            {
            ViewModel.AdmissionDate = dateOfAdmission_DatePicker.NullableDate;

            }
            else
            {
                ViewModel.AdmissionDate = dateOfAdmission_DatePicker.Date;
            }
        }

        void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null text gives a null length, so the department is cleared only for an empty
            // string.
            if (((Entry)sender).Text?.Length == 0)
            {
                ViewModel.SelectedDepartment = null; ;
            }

            Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
            // After the configured delay, the search runs on the UI thread only if this delay was
            // not cancelled. Typing "C", "CA" and "CAR" quickly therefore searches only for "CAR".
            Task.Delay(TimeSpan.FromMilliseconds(MainViewModel.DelayBeforeSearchingEnteredCharacters), throttleCts.Token).ContinueWith(
                t => { PerformSearch(sender, e.NewTextValue); },
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnRanToCompletion,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        async void PerformSearch(object sender, string newTextValue)
        {
            // The length check reads the bar's current text, while the search uses the text
            // captured at that keystroke.
            if (!string.IsNullOrEmpty(departmentSearchBar.Text) && departmentSearchBar.Text.Length >= 2)
            {
                departmentsListView.BeginRefresh();
                try
                {
                    var result = (await ViewModel.UpdateDepartments(newTextValue.ToUpper()));
                    // The list is shown only when the update reports at least one department, and
                    // it is hidden if the update throws.
                    departmentsListView.IsVisible = result > 0;
                }
                catch
                {
                    departmentsListView.IsVisible = false;
                }
            }
            else
            {
                // With fewer than two characters, the department and every selection that depends
                // on it (institutions, institution, nature) are cleared.
                departmentsListView.IsVisible = false;
                ViewModel.SelectedDepartment = null;
                ViewModel.Institutions = null;
                ViewModel.SelectedInstitution = null;
                ViewModel.SelectedNatureOfHospitalization = null;
            }
            departmentsListView.EndRefresh();
        }

        private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // A tapped item that is not a Department sets the selection to null, though its text
            // still fills the bar.
            ViewModel.SelectedDepartment = e.Item as Department;
            departmentSearchBar.Text = e.Item.ToString();
            departmentsListView.IsVisible = false;
        }

        private void departmentSearchBar_Unfocused(object sender, FocusEventArgs e)
        {
            departmentsListView.IsVisible = false;
        }



        private void ChooseInstitution_Picker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Reads ViewModel.SelectedInstitution, so it relies on the binding having already
            // stored the new picker choice; with no institution the picker gets no items.
            ChooseNatureOfHospitalization_Picker.ItemsSource = ViewModel.SelectedInstitution?.Activities;
        }

        private void MailToSendCopyEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(((Entry) sender).Text)
                && (Regex.IsMatch(((Entry) sender).Text, "[A-Z0-9a-z\\._%+-]+@[A-Za-z0-9\\.-]+\\.[A-Za-z]{2,64}")))
            {
                ViewModel.IsEmailAdressValid = true;
            }
            else
            {
                ViewModel.IsEmailAdressValid = false;
            }
        }

        private void departmentSearchBar_Focused(object sender, FocusEventArgs e)
        {
            SelectText(sender);
        }

        void SelectText(object sender)
        {
            // Queued on the main thread. A cursor at 0 with a length equal to the text selects all
            // of it, e.g. 6 for "CARDIO", while null text selects nothing.
            this.Dispatcher.BeginInvokeOnMainThread(() =>
            {
                ((Entry)sender).CursorPosition = 0;
                ((Entry)sender).SelectionLength = ((Entry)sender).Text!=null?((Entry)sender).Text.Length:0;
            });
        }

    }
}
