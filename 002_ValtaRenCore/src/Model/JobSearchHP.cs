/*
 * Search key for professions, sent as JSON with a speciality code and a category code. Unlike
 * JobHP, it derives from no model base, so it has no Id or Salt.
 */
using Xamarin.Forms.Internals;
using PreserveAttribute = Xamarin.Forms.Internals.PreserveAttribute;
using Newtonsoft.Json;
using SQLiteNetExtensions.Attributes;
using SQLite;

using ValtaRen.Core.Security.Model;
namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class JobSearchHP
    {
        [Secure]
        [JsonProperty("code_specialite")]
        public string SpecialityCode { get; set; }

        [Secure]
        [JsonProperty("code_categorie")]
        public string CategoryCode { get; set; }

        /// <summary>
        /// Dumps both codes on one line.
        /// </summary>
        public override string ToString()
        {
            return "{  SpecialityCode : " + SpecialityCode +",  CategoryCode : " + CategoryCode + " }";
        }
    }
}
