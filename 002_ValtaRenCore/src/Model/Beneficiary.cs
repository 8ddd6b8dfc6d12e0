/*
 * Person covered by a card, read from the card JSON with its guarantees and stored in SQLite under
 * its Card through IdCard.
 */
using System.Linq;
using ValtaRen.Core.Security.Model;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Xamarin.Forms.Internals;
using PreserveAttribute = Xamarin.Forms.Internals.PreserveAttribute;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class Beneficiary : ModelBaseSecure
    {
        [ForeignKey(typeof(Card))]
        public int IdCard { get; set; }

        [Secure]
        [JsonProperty("nom")]
        public string LastName { get; set; }

        [Secure]
        [JsonProperty("prenom")]
        public string FirstName { get; set; }

        [Secure]
        [JsonProperty("insee")]
        public string INSEE { get; set; }

        [Secure]
        [JsonProperty("date_naissance")]
        public string BirthDate { get; set; }

        [Secure]
        [JsonProperty("rang_naissance")]
        public string BirthRank { get; set; }

        /// <summary>
        /// Cascade on all operations lets SQLiteNetExtensions read, write and delete the Garanty
        /// rows together with the beneficiary; each Garanty links back by IdBeneficiary.
        /// </summary>
        [OneToMany(CascadeOperations= CascadeOperation.All)]
        [JsonProperty("garanties")]
        public Garanty[] Garanties { get; set; }

        [JsonIgnore]
        public int Rank { get; set; }

        /// <summary>
        /// Not a column. Yields "First Last", with a stray leading or trailing space when one part
        /// is null.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public string Name
        {
            get { return FirstName + " " + LastName; }
        }
    }
}
