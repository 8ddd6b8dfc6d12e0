/*
 * Health institution identified by its FINESS number, with a name and the activities it offers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    public class Institution
    {
        [JsonProperty("finess")]
        public int Finess { get; set; }

        [JsonProperty("nom")]
        public string Name { get; set; }

        [JsonProperty("activites")]
        public List<InstitutionActivity> Activities { get; set; }
    }
}
