/*
 * Result of a health-professional search: the radius returned with the results and the list of
 * professionals found, both mapped from JSON and marked Secure.
 */
using System.Collections.Generic;
using ValtaRen.Core.Security.Model;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class SearchResultHP
    {
        [Secure]
        [JsonProperty("rayon")]
        public int Rayon { get; set; }

        [Secure]
        [JsonProperty("resultat")]
        public List<HealthProfessionnal> Result { get; set; }

        public override string ToString()
        {
            string profs = "";
            // Result must be non-null here. Each professional's ToString is concatenated with no
            // separator between entries.
            foreach (HealthProfessionnal hp in Result)
            {
                profs += hp.ToString();
            }
            return "SearchResultHP = { " +
                "Rayon : " + Rayon.ToString() + 
                ", HealProfessionnal :  { " + profs + "} }";

        }
    }
}
