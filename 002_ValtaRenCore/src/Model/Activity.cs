/*
 * Holds an activity entry read from JSON, with its code and label.
 */
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    public class Activity
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("libelle")]
        public string Name { get; set; }

    }
}
