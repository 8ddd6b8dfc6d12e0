/*
 * Card manager contact data from the "gestionnaire" JSON object, stored in SQLite under its Card
 * by IdCard. It holds a name, three address lines, a phone, general and refund emails, a SIREN and
 * a link.
 */
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms.Internals;
using PreserveAttribute = Xamarin.Forms.Internals.PreserveAttribute;
using SQLiteNetExtensions.Attributes;
using ValtaRen.Core.Security.Model;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class Manager : ModelBaseSecure
    {
        /// <summary>
        /// Links the row back to its owning Card for the cascade declared on Card.Manager.
        /// </summary>
        [ForeignKey(typeof(Card))]
        public int IdCard { get; set; }

        /// <summary>
        /// None of the contact fields is marked [Secure], unlike most card data.
        /// </summary>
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

        [JsonProperty("email")]
        public string MailAdress { get; set; }

        [JsonProperty("email_rbt")]
        public string RefundMailAdress { get; set; }

        [JsonProperty("siren")]
        public string Siren { get; set; }

        [JsonProperty("lien_dre")]
        public string DRELink { get; set; }
    }
}
