/*
 * Profession entry read from JSON and kept in SQLite, tying a profession label to speciality,
 * category and guarantee codes. It inherits Id and Salt from ModelBaseSecure.
 */
using Newtonsoft.Json;
using Xamarin.Forms.Internals;
using ValtaRen.Core.Security.Model;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class JobHP : ModelBaseSecure
    {
        [Secure]
        [JsonProperty("code_specialite")]
        public string SpecialityCode { get; set; }

        [Secure]
        [JsonProperty("code_categorie")]
        public string CategoryCode { get; set; }

        [Secure]
        [JsonProperty("code_garantie")]
        public string GarantyCode { get; set; }

        [Secure]
        [JsonProperty("libelle_profession")]
        public string JobLabel { get; set; }

        /// <summary>
        /// The label and its code are both kept, as "libelle_profession" and
        /// "code_libelle_profession".
        /// </summary>
        [Secure]
        [JsonProperty("code_libelle_profession")]
        public string CodeLibelleProfession { get; set; }

        /// <summary>
        /// Single-line dump that includes the inherited database Id.
        /// </summary>
        public override string ToString()
        {
            return "{Id : " + Id + ", JobLabel : " + JobLabel + ", GarantyCode : " + GarantyCode + ", CategoryCode : " + CategoryCode + ", SpecialityCode : " + SpecialityCode + ", CodeLibelleProfession : "+ CodeLibelleProfession+"}";
        }
    }
}
