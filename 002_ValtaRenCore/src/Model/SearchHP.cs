/*
 * Search request for health professionals. It holds a longitude and latitude, a radius, an array
 * of profession criteria, a place text and two code strings, each mapped to a JSON key and marked
 * Secure. ToString renders every field into one line.
 */
using ValtaRen.Core.Security.Model;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class SearchHP
    {
        [Secure]
        [JsonProperty("long")]
        public double Longitude { get; set; }

        [Secure]
        [JsonProperty("lat")]
        public double Latitude { get; set; }

        [Secure]
        [JsonProperty("rayon")]
        public int Rayon { get; set; }

        [Secure]
        [JsonProperty("professions")]
        public JobSearchHP[] Professions { get; set; }
        
        [Secure]
        [JsonProperty("lieu")]
        public string Place { get; set; }
        
        [Secure]
        [JsonProperty("code_garantie")]
        public string CodeGarantie { get; set; }
        
        [Secure] 
        [JsonProperty("code_libelle_profession")]
        public string CodeLibelleProfession { get; set; }

        /// <summary>
        /// Each profession's own ToString is appended with no separator, so two entries run
        /// together inside the brackets.
        /// </summary>
        public override string ToString()
        {
            string professions = "";
            // Professions must be non-null here, because foreach over a null array throws
            // NullReferenceException.
            foreach (JobSearchHP item in Professions)
            {
                professions += item.ToString();
            }
            // Numbers use the current culture, so a latitude of 48.5 prints as 48,5 under a French
            // culture.
            return "SearchHP {  Longitude : " + Longitude.ToString() +
                            ",  Latitude : " + Latitude.ToString() + 
                            ",  Rayon : " + Rayon.ToString()+
                            ",  Professions : [ " + professions + 
                            " ]  Lieu : " + Place +
                            ",  CodeGarantie : " + CodeGarantie +
                            ",  CodeLibelleProfession : " + CodeLibelleProfession +
                            " }";
        }
    }
}
