/*
 * Stored user profile: cards, a phone number, a legal-terms URL and the disabled functions held as
 * a single string. UserInfoResponse.GetUserInfo fills it and joins the server's array of disabled
 * functions with ';'.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using ValtaRen.Core.Security.Model;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using PreserveAttribute = Xamarin.Forms.Internals.PreserveAttribute;
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class UserInfo : ModelBaseSecure
    {
        /// <summary>
        /// Cards is ignored as a column and is saved instead as child rows through the cascading
        /// one-to-many relation.
        /// </summary>
        [Ignore]
        [JsonProperty("cartesTP")]
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public Card[] Cards { get; set; }

        [JsonProperty("numero_tel_renvefen")]
        public string TelephoneRenvefen { get; set; }

        [JsonProperty("url_mentions_legales")]
        public string UrlLegalTerms { get; set; }

        [JsonProperty("fonctions_desactivees")]
        public string DisabledFonctions { get; set; }
    }
}
