/*
 * Root of the stored models: an auto-increment SQLite key that is never read from JSON, plus
 * shallow cloning.
 */
using Newtonsoft.Json;
using SQLite;

namespace ValtaRen.Core.Model
{
    public class ModelBase
    {
        [JsonIgnore]
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public object Clone() => this.MemberwiseClone();

    }
}
