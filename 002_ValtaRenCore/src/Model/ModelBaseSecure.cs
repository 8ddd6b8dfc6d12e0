/*
 * Adds to ModelBase a Salt column of at most 50 characters, excluded from JSON.
 */
using Newtonsoft.Json;
using SQLite;
using ValtaRen.Core.Security.Interfaces;

namespace ValtaRen.Core.Model
{
    public class ModelBaseSecure : ModelBase , IModelSecure
    {
        [JsonIgnore]
        [MaxLength(50)]
        public string Salt { get; set; }
    }
}
