/*
 * Hospitalization request sent as JSON, holding the patient identity, membership and mutual codes,
 * admission date and copy email. It also holds the chosen department, institution and activity,
 * which are not serialized themselves. Only the institution's FINESS number and the activity code
 * reach the payload, through the computed properties.
 */
using System;
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    public class Hospitalization
    {
        public Hospitalization()
        {
        }

        [JsonProperty("utilCreation")]
        public string UserCode { get; set; }

        [JsonProperty("dateCreation")]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// SelectedInstitution must be set before serializing, because this getter dereferences it.
        /// </summary>
        [JsonProperty("finessEtab")]
        public int InstitutionFiness => SelectedInstitution.Finess;

        [JsonProperty("dateDeb")]
        public DateTime AdmissionDate { get; set; }

        /// <summary>
        /// Null-conditional, so a missing activity serializes as null instead of throwing.
        /// </summary>
        [JsonProperty("activite")]
        public string NatureOfHospitalization => SelectedActivity?.Code;

        [JsonProperty("dateNai")]
        public DateTime BirthDate { get; set; }

        [JsonProperty("rangNai")]
        public int BirthRank { get; set; }

        [JsonProperty("insee")]
        public string INSEE { get; set; }

        [JsonProperty("cleinsee")]
        public string InseeKey { get; set; }

        [JsonProperty("adhesion")]
        public string MembershipCode { get; set; }

        [JsonProperty("mutuelle")]
        public int MutualCode { get; set; }

        [JsonProperty("email")]
        public string MailForCopy { get; set; }

        [JsonIgnore]
        public Department SelectedDepartment { get; set; }

        [JsonIgnore]
        public Institution SelectedInstitution { get; set; }

        [JsonIgnore]
        public InstitutionActivity SelectedActivity { get; set; }
    }
}
