/*
 * Request body for news, sending the partner id under the JSON key mutuelle.
 */
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    public class NewsDemand
    {
        [JsonProperty("mutuelle")]
        public int PartnairId { get; set; }
    }
}
