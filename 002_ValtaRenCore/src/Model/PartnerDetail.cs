/*
 * Partner contact details (name, three address lines, phone number) mapped from JSON keys and
 * stored in SQLite as rows belonging to a Card.
 */
using SQLiteNetExtensions.Attributes;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class PartnerDetail : ModelBase
    {
        /// <summary>
        /// IdCard has no JSON key; SQLite-Net Extensions uses this foreign key to link the row to
        /// its parent Card.
        /// </summary>
        [ForeignKey(typeof(Card))]
        public int IdCard { get; set; }

        [JsonProperty("nom")]
        public string Name { get; set; }

        [JsonProperty("adresse1")]
        public string Address1 { get; set; }

        [JsonProperty("adresse2")]
        public string Address2 { get; set; }

        [JsonProperty("adresse3")]
        public string Address3 { get; set; }

        [JsonProperty("numero_tel")]
        public string Telephone { get; set; }

        public PartnerDetail()
        {
        }
    }
}
