/*
 * Login credentials sent as JSON: institution and partner ids, login name and password, with only
 * the password marked Secure. The two ids use the same JSON keys as on Partner.
 */
using ValtaRen.Core.Security.Model;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class UserLogin : ModelBaseSecure
    {
        [JsonProperty("id_institution")]
        public string IdInstitution { get; set; }

        [JsonProperty("id_partenaire")]
        public string IdPartner { get; set; }

        [JsonProperty("identifiant")]
        public string Login { get; set; }

        [Secure]
        [JsonProperty("mot_de_passe")]
        public string Password { get; set; }
    }
}
