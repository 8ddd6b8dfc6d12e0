/*
 * Search criteria for a city lookup, sent as JSON with a name, postal code and department code.
 */
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    public class CityToSearch
    {
        [JsonProperty("nom")]
        public string Name { get; set; }

        [JsonProperty("codePostal")]
        public string PostalCode { get; set; }

        [JsonProperty("codeDepartement")]
        public string DepartmentCode { get; set; }
    }
}
