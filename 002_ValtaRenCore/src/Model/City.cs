/*
 * City entry from a JSON geographic lookup, with its INSEE code, postal codes, department and
 * region.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    public class City
    {
        public City()
        {
        }

        [JsonProperty("nom")]
        public string Name { get; set; }

        [JsonProperty("code")]
        public string CodeInsee { get; set; }

        [JsonProperty("codesPostaux")]
        public List<string> PostalCodes { get; set; }

        [JsonProperty("codeDepartement")]
        public string DepartmentCode { get; set; }

        [JsonProperty("codeRegion")]
        public string RegionCode { get; set; }

        [JsonProperty("population")]
        public string Population { get; set; }

        /// <summary>
        /// Not serialized; only application code sets it.
        /// </summary>
        [JsonIgnore]
        public string SearchedPostalCode { get; set; }

        /// <summary>
        /// Shows the first postal code: Name "A" with ["01000","01001"] gives "A (01000)".
        /// PostalCodes must not be null.
        /// </summary>
        public override string ToString()
        {
            return $"{Name} ({PostalCodes.FirstOrDefault()})";
        }
    }
}
