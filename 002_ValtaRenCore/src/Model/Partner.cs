/*
 * Partner model deserialized from JSON, holding identity fields, a dominant color string, logo and
 * website URLs, and boolean flags for optional features. Preserve(AllMembers = true) keeps every
 * member through linking, so the JSON mapping can still find them.
 */
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class Partner : ModelBase
    {
        public Partner()
        {
        }

        [JsonProperty("couleur_dominante")]
        public string MainColor { get; set; }

        [JsonProperty("id_institution")]
        public string IdInstitution { get; set; }

        [JsonProperty("id_partenaire")]
        public string IdPartner { get; set; }

        [JsonProperty("nom")]
        public string Name { get; set; }

        [JsonProperty("type_identifiant")]
        public string IdentifierType { get; set; }

        [JsonProperty("url_logo_carre")]
        public string UrlLogoSquare { get; set; }

        [JsonProperty("url_logo_clair")]
        public string UrlLogoLight { get; set; }

        [JsonProperty("url_logo_fonce")]
        public string UrlLogoDark { get; set; }

        [JsonProperty("url_website")]
        public string UrlWebsite { get; set; }

        /// <summary>
        /// These four flags switch features on or off per partner: the refund list, refund
        /// requests, the hospitalization option and news.
        /// </summary>
        [JsonProperty("option_liste_remboursements")]
        public bool HasRefundOption { get; set; }

        [JsonProperty("option_demande_remboursement")]
        public bool HasAskForRefundOption { get; set; }

        [JsonProperty("option_pec_hospitalisation")]
        public bool HasHospitalizationOption { get; set; }

        [JsonProperty("option_actualité")]
        public bool HasNewsOption { get; set; }
    }
}
