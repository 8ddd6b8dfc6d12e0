/*
 * Payload for sending a card to a health professional. It carries the professional's id and email,
 * and the member's birth, INSEE, membership and validity data, all as strings except the id.
 */
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms.Internals;
using PreserveAttribute = Xamarin.Forms.Internals.PreserveAttribute;
using SQLiteNetExtensions.Attributes;
using ValtaRen.Core.Security.Model;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class InfoSendCardTP
    {
        /// <summary>
        /// Carries a SQLite foreign key to HealthProfessionnal and is sent as "id_PS".
        /// </summary>
        [ForeignKey(typeof(HealthProfessionnal))]
        [JsonProperty("id_PS")]
        public int IdPS { get; set; }

        [Secure]
        [JsonProperty("email_PS")]
        public string EmailPS { get; set; }

        /// <summary>
        /// Birth date and rank are text here, unlike the DateTime and int forms in the
        /// hospitalization models.
        /// </summary>
        [Secure]
        [JsonProperty("date_naissance")]
        public string Birthdate { get; set; }

        [Secure]
        [JsonProperty("rang_naissance")]
        public string BirthRank { get; set; }

        [Secure]
        [JsonProperty("insee")]
        public string Insee { get; set; }

        [Secure]
        [JsonProperty("numero_adherent")]
        public string MemberNumber { get; set; }

        [Secure]
        [JsonProperty("date_debut_validite")]
        public string ValidityStartDate { get; set; }

        [Secure]
        [JsonProperty("date_fin_validite")]
        public string ValidityEndDate { get; set; }
    }
}
