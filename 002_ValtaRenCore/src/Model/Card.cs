/*
 * Insurance card model saved in SQLite and filled from server JSON, linked to its UserInfo by
 * IdUserInfo. It owns its beneficiaries (each with guarantees), a partner detail and a manager
 * through cascading relations. It also carries the AMC, convention, validity and datamatrix data.
 */
using System.Linq;
using ValtaRen.Core.Security.Model;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Xamarin.Forms.Internals;
using PreserveAttribute = Xamarin.Forms.Internals.PreserveAttribute;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class Card : ModelBaseSecure
    {
        [Secure]
        [JsonProperty("annee")]
        public int Year { get; set; }

        /// <summary>
        /// Cascade All lets the WithChildren calls of SQLiteNetExtensions insert, read and delete
        /// the beneficiaries, which point back through Beneficiary.IdCard.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        [JsonProperty("beneficiaires")]
        public Beneficiary[] Beneficiaries { get; set; }

        [OneToOne(CascadeOperations = CascadeOperation.All)]
        [JsonProperty("partenaire")]
        public PartnerDetail PartnerDetail { get; set; }


        [ForeignKey(typeof(UserInfo))]
        public int IdUserInfo { get; set; }

        /// <summary>
        /// [Ignore] keeps Manager out of the card's columns. It is still read from the
        /// "gestionnaire" JSON object and related through Manager.IdCard.
        /// </summary>
        [Ignore]
        [JsonProperty("gestionnaire")]
        [OneToOne(CascadeOperations = CascadeOperation.All)]
        public Manager Manager { get; set; }

        [Secure]
        [JsonProperty("libelle_AMC")]
        public string AMCLabel { get; set; }

        [Secure]
        [JsonProperty("numero_AMC")]
        public string AMCNumber { get; set; }

        [Secure]
        [JsonProperty("libelle_convention")]
        public string ConventionLabel { get; set; }

        [Secure]
        [JsonProperty("type_convention")]
        public string ConventionType { get; set; }

        [Secure]
        [JsonProperty("numero_adherent")]
        public string AdherentNumber { get; set; }

        [Secure]
        [JsonProperty("raison_sociale")]
        public string CompanyName { get; set; }

        [Secure]
        [JsonProperty("date_debut_validite")]
        public string ValidityStartDate { get; set; }

        [Secure]
        [JsonProperty("date_fin_validite")]
        public string ValidityEndDate { get; set; }

        [Secure]
        [JsonProperty("date_maj")]
        public string UpdateDate { get; set; }

        /// <summary>
        /// Has no JSON key, so it is only ever set locally and kept in the table.
        /// </summary>
        [Secure]
        [JsonIgnore]
        public string UpdateTime { get; set; }

        [Secure]
        [JsonProperty("complement_renvoi")]
        public string ComplementText { get; set; }

        [Secure]
        [JsonProperty("libelle_fin_carte")]
        public string EndCardLabel { get; set; }

        /// <summary>
        /// The encoded datamatrix text and its version number arrive from the server as a pair.
        /// </summary>
        [Secure]
        [JsonProperty("datamatrix_chaine")]
        public string Datamatrix { get; set; }

        [Secure]
        [JsonProperty("datamatrix_version")]
        public int DatamatrixVersion { get; set; }
    }
}
