/*
 * Query for institutions, sent as JSON with identity, membership and admission data, filtered by
 * the department held in SelectedDepartment.
 */
using System;
using Newtonsoft.Json;

using ValtaRen.Core.Security.Model;
namespace ValtaRen.Core.Model
{
    public class InstitutionsDemand
    {
        public InstitutionsDemand()
        {
        }

        /// <summary>
        /// Only INSEE is marked [Secure] in this class.
        /// </summary>
        [Secure]
        [JsonProperty("Insee")]
            public string INSEE { get; set; }

        [JsonProperty("cleInsee")]
        public string InseeKey { get; set; }

        [JsonProperty("dateNai")]
        public DateTime BirthDate { get; set; }

        [JsonProperty("rangNai")]
        public int BirthRank { get; set; }

        [JsonProperty("dateCreation")]
        public DateTime CreationDate { get; set; }

        [JsonProperty("dateDeb")]
        public DateTime AdmissionDate { get; set; }

        [JsonProperty("adhesion")]
        public string MembershipCode { get; set; }

        [JsonProperty("mutuelle")]
        public int MutualCode { get; set; }

        /// <summary>
        /// Read from SelectedDepartment at serialization time, so that property must be set first.
        /// A department with code "35" sends "departement": "35".
        /// </summary>
        [JsonProperty("departement")]
        public string DepartmentCode => SelectedDepartment.DepartmentCode;

        [JsonProperty("email")]
        public string Mail { get; set; }

        [JsonIgnore]
        public Department SelectedDepartment { get; set; }
    }
}
