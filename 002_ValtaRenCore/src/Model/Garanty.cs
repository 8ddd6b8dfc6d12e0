/*
 * Guarantee line of a beneficiary, read from JSON with its coverage rate, labels and validity end
 * date, and stored in SQLite under its Beneficiary through IdBeneficiary. The validity date is
 * normalized so readers never get null. ShowValidityDate tells whether a date is present.
 * IsSelected is a flag kept only in memory, neither stored nor serialized.
 */
using ValtaRen.Core.Security.Model;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Xamarin.Forms.Internals;
using PreserveAttribute = Xamarin.Forms.Internals.PreserveAttribute;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class Garanty : ModelBaseSecure
    {
        [ForeignKey(typeof(Beneficiary))]
        public int IdBeneficiary { get; set; }

        [Secure]
        [JsonProperty("code")]
        public string Code { get; set; }

        [Secure]
        [JsonProperty("libelle")]
        public string Label { get; set; }

        [Secure]
        [JsonProperty("description")]
        public string Description { get; set; }

        [Secure]
        [JsonProperty("taux_couverture")]
        public string CoverRate { get; set; }

        [Secure]
        [JsonProperty("libelle_couverture")]
        public string CoverLabel { get; set; }

        [Secure]
        [JsonProperty("complement")]
        public string Complement { get; set; }

        [Secure]
        [JsonProperty("date_fin_validite")]
        public string ValidityDate
        {
            // Returns "" instead of null, so a null from JSON or SQLite reads as empty text.
            get
            {
                return (_validityDate == null) ? "" : _validityDate;
            }

            set
            {
                _validityDate = value;
            }
        }

        /// <summary>
        /// Starts empty, so a new instance reports no validity date.
        /// </summary>
        private string _validityDate = string.Empty;

        [JsonIgnore]
        public bool ShowValidityDate
        {
            // True only when ValidityDate holds at least one character.
            get { return (ValidityDate != null && ValidityDate != "") ? true : false; }
        }

        bool _isSelected;
        [Ignore]
        [JsonIgnore]
        public bool IsSelected { get => _isSelected; set => _isSelected = value; }

        /// <summary>
        /// Multi-line text dump of the labels, the date and both flags.
        /// </summary>
        public override string ToString()
        {
            return "==== Garanty ====\n" +
                "Label : " + Label + "\n" +
                "CoverLabel : " + CoverLabel + "\n" +
                "Complement : " + Complement + "\n" +
                "Description : " + Description + "\n" +
                "ValidityDate : " + ValidityDate + "\n" +
                "ShowValidityDate : " + ShowValidityDate + "\n" +
                "IsSelected : " + IsSelected + "\n";
        }

    }
}
