/*
 * Error body from the server, carrying only its "message" text.
 */
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    public class Error
    {
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
