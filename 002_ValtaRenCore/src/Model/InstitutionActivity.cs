/*
 * Activity offered by an institution; its Code is what a hospitalization request sends.
 */
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    public class InstitutionActivity
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("libelle")]
        public string Name { get; set; }
    }
}
