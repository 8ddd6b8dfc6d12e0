/*
 * View model for a refund request form. It holds the profession, number, amount, care date and
 * refunded amount typed by the user, and checks the text fields against regexes. It exposes a
 * colour that switches to the main colour once the form is complete. Each input setter re-raises
 * its alert flag and PartnerMainColor, and reading PartnerMainColor in turn raises
 * FormulaireComplet, so one edit refreshes the whole validation chain. After construction,
 * Initialize must be called: it fills AskForRefund.RefundInfos from
 * MainViewModel.CurrentBeneficiary, then loads profession labels from SQLite into Professions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Database;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;
using ValtaRen.Core.Resources;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
    public class AskForRefundViewModel : BaseViewModel
    {
        #region Constant

        /// <summary>
        /// Matches one or more ASCII digits only: "123" passes, while "12a", "1.5" and "" fail.
        /// </summary>
        const string digitsPattern = "^[0-9]+$";
        /// <summary>
        /// An integer part with an optional single decimal part after a comma or a dot: "12",
        /// "12,50" and "12.5" match, while "12.", ".5" and "1.2.3" do not. Unlike the [0-9] class
        /// above, .NET's \d also accepts non-ASCII Unicode digits.
        /// </summary>
        const string numberPattern = @"^\d+([,\.]\d+)?$";

        #endregion
        #region Variable
        string _selectedProfession;
        List<string> _professions;
        string _selectedNumber;
        bool _showAlertSelectedNumber;
        AskForRefund _askForRefund;
        string _selectedAmount;
        bool _showAlertSelectedAmount;
        /// <summary>
        /// Null means no care date has been picked, and FormulaireComplet is false until it is set.
        /// </summary>
        DateTime? _selectedCareDate;
        string _selectedRefunded;
        bool _showAlertSelectedRefunded;
        #endregion

        #region Getters / Setters

        public MainViewModel MainViewModel { get; set; }
        /// <summary>
        /// Re-evaluated on every read from the local clock, so it is not fixed at construction.
        /// </summary>
        public DateTime TodayDate => DateTime.Now;

        public AskForRefund AskForRefund
        {
            get => _askForRefund;
            set
            {
                _askForRefund = value;
                RaisePropertyChanged(nameof(AskForRefund));
            }
        }
        public string SelectedProfession
        {
            get => _selectedProfession;
            set
            {
                _selectedProfession = value;
                RaisePropertyChanged(nameof(SelectedProfession));
                // Every input setter also raises PartnerMainColor, so the colour's getter reruns
                // and re-checks completeness.
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }
        public List<string> Professions
        {
            get => _professions;
            set
            {
               _professions = value;
                RaisePropertyChanged(nameof(Professions));
            }
        }
        public string SelectedNumber
        {
            get => _selectedNumber;
            set
            {
                _selectedNumber = value;
                RaisePropertyChanged(nameof(SelectedNumber));
                // ShowAlertSelectedNumber is computed from SelectedNumber, so it must be re-raised
                // here or bound alerts would keep a stale value.
                RaisePropertyChanged(() => ShowAlertSelectedNumber);
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }
        public bool ShowAlertSelectedNumber
        {
            // An empty or null number shows no alert, but FormulaireComplet still rejects it
            // through its own non-empty check; "12a" shows the alert.
            get => !string.IsNullOrEmpty(SelectedNumber) && !Regex.IsMatch(SelectedNumber, digitsPattern);
            set
            {
                _showAlertSelectedNumber = value;
                RaisePropertyChanged(nameof(ShowAlertSelectedNumber));
            }
        }
        public string SelectedAmount
        {
            get => _selectedAmount;
            set
            {
                _selectedAmount = value;
                RaisePropertyChanged(nameof(SelectedAmount));
                RaisePropertyChanged(() => ShowAlertSelectedAmount);
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }
        public bool ShowAlertSelectedAmount
        {
            // For example, "12,5" gives false (no alert), while "12,5€" gives true.
            get => !string.IsNullOrEmpty(SelectedAmount) && !Regex.IsMatch(SelectedAmount, numberPattern);
            set
            {
                _showAlertSelectedAmount = value;
                RaisePropertyChanged(nameof(ShowAlertSelectedAmount));
            }
        }
        public DateTime? SelectedCareDate
        {
            get => _selectedCareDate;
            set
            {
                _selectedCareDate = value;
                RaisePropertyChanged(nameof(SelectedCareDate));
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }
        public string DateFormat
        {
            // Day-month-year with dashes for display; this differs from the "dd/MM/yyyy" format
            // used to parse the beneficiary's birth date in Initialize.
            get => "dd-MM-yyyy";
        }
        public string SelectedRefunded
        {
            get => _selectedRefunded;
            set
            {
                _selectedRefunded = value;
                RaisePropertyChanged(nameof(SelectedRefunded));
                RaisePropertyChanged(() => ShowAlertSelectedRefunded);
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }
        public bool ShowAlertSelectedRefunded
        {
            // The refunded amount is optional: it only blocks completion when it is non-empty and
            // malformed, for example "abc".
            get => !string.IsNullOrEmpty(SelectedRefunded) && !Regex.IsMatch(SelectedRefunded, numberPattern);
            set
            {
                _showAlertSelectedRefunded = value;
                RaisePropertyChanged(nameof(ShowAlertSelectedRefunded));
            }
        }
        public Color PartnerMainColor
        {
            get
            {      
                // Raising FormulaireComplet on each read keeps its bindings in step, because every
                // setter that affects completeness raises this property.
                RaisePropertyChanged(() => FormulaireComplet);
                if (!FormulaireComplet)
                {
                    return (Color)Application.Current.Resources["renvefenLightGreyTextColor"];
                }
                else
                {
                    return (Color)Application.Current.Resources["renvefenMainColor"];
                }
            }
        }
        public bool FormulaireComplet
        {
            get
            {
                // Profession, a digit-only number, a well-formed amount and a care date are
                // required; the refunded amount only has to be empty or well-formed.
                return !string.IsNullOrEmpty(SelectedProfession) && !string.IsNullOrEmpty(SelectedNumber) && !ShowAlertSelectedNumber && !string.IsNullOrEmpty(SelectedAmount) && !ShowAlertSelectedAmount && SelectedCareDate != null && !ShowAlertSelectedRefunded;
            }
        }
        #endregion

        #region Constructors
        public AskForRefundViewModel(MainViewModel mainViewModel)
        {
            MainViewModel = mainViewModel;
            // Starts empty; Initialize adds RefundInfos later.
            AskForRefund = new AskForRefund();
        }
        #endregion

        #region Methods

        /// <summary>
        /// MainViewModel.CurrentBeneficiary must already be set. ParseExact throws FormatException
        /// unless BirthDate is exactly "dd/MM/yyyy", and int.Parse throws on a non-numeric rank.
        /// The INSEE text, once spaces are removed, needs at least 15 characters: the first 13
        /// become INSEE and the next 2 become InseeKey, and a shorter string makes Substring throw.
        /// </summary>
        public void Initialize()
        {
            // The beneficiary chosen before this page appears is the one the request is for.
            AskForRefund.RefundInfos = new RefundInfo()
            {
                BirthDate = DateTime.ParseExact(MainViewModel.CurrentBeneficiary.BirthDate, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                BirthRank = int.Parse(MainViewModel.CurrentBeneficiary.BirthRank),
                INSEE = MainViewModel.CurrentBeneficiary.INSEE.Replace(" ", "").Substring(0, 13),
                InseeKey = MainViewModel.CurrentBeneficiary.INSEE.Replace(" ", "").Substring(13, 2)
            };
            // This runs last, so if building RefundInfos throws, Professions is never loaded.
            GetProfessionals();
        }

        /// <summary>
        /// Get the professions of the PHs from Sqlite and add them to a list of string
        /// </summary>
        public void GetProfessionals()
        {
            // The using block disposes the connection on every exit, including the early return
            // below.
            using (SQLiteConnectionSecure connection = this.SQLiteService.CreateConnection())
            {
                List<JobHP> jobHPs = null;
                var jobHPDao = new JobHPDao(connection);
                jobHPs = jobHPDao.GetDistinctsLabel();

                // The set drops repeated labels. Its enumeration order is not guaranteed to match
                // the order returned by the DAO.
                HashSet<string> professions = new HashSet<string>();
                // When the DAO returns null, Professions keeps its previous value (null on first
                // load) instead of becoming an empty list.
                if (jobHPs == null)
                {
                    return;
                }

                foreach (JobHP jobHP in jobHPs)
                {
                    professions.Add(jobHP.JobLabel);
                }
                // Assigning a new list goes through the setter, which raises the change
                // notification the bound picker needs.
                Professions = new List<string>(professions);
            }
        }
        #endregion
    }
}
