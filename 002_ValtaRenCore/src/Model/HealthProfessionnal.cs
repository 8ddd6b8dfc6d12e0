/*
 * Health professional as returned by a search, with a personal or company name, up to four address
 * lines, phones, email, profession and map coordinates. Computed properties that are not
 * serialized build a pin title and a one-line address from these fields.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class HealthProfessionnal
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("nom")]
        public string LastName { get; set; }

        [JsonProperty("prenom")]
        public string FirstName { get; set; }

        [JsonProperty("raison_sociale")]
        public string SocialReason { get; set; }

        [JsonProperty("adresse1")]
        public string Adress1 { get; set; }

        [JsonProperty("adresse2")]
        public string Adress2 { get; set; }

        [JsonProperty("adresse3")]
        public string Adress3 { get; set; }

        [JsonProperty("adresse4")]
        public string Adress4 { get; set; }

        [JsonProperty("code_postal")]
        public string PostalCode { get; set; }

        [JsonProperty("ville")]
        public string City { get; set; }

        [JsonProperty("numero_tel")]
        public string TelNumber { get; set; }

        [JsonProperty("numero_tel2")]
        public string TelNumber2 { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("profession")]
        public string Job { get; set; }

        /// <summary>
        /// True whenever Job is non-null, so an empty profession string still counts as found.
        /// </summary>
        [JsonIgnore]
        public bool IsJobFound
        { get => (Job == null) ? false : true; }

        /// <summary>
        /// Coordinates arrive under "long" and "lat"; a missing value leaves 0.
        /// </summary>
        [JsonProperty("long")]
        public double Longitude { get; set; }

        [JsonProperty("lat")]
        public double Latitude { get; set; }

        /// <summary>
        /// Uses the person's name first and the company name as fallback. LastName "Doe" with
        /// FirstName "Ann" gives "Doe Ann", and LastName alone gives "Doe". With no last name
        /// SocialReason is used; with neither, the result is empty.
        /// </summary>
        [JsonIgnore]
        public string TitlePin
        {
            get
            {
                string title = "";
                if (!string.IsNullOrEmpty(this.LastName))
                {
                    // The leading space is dropped again when there is no first name, so no
                    // trailing blank is left.
                    string firstname = " " + this.FirstName;
                    if (string.IsNullOrEmpty(this.FirstName))
                        firstname = "";
                    title = this.LastName + firstname;
                }
                else if (!string.IsNullOrEmpty(this.SocialReason))
                {
                    title = this.SocialReason;
                }
                return title.Trim();
            }
        }
        [JsonIgnore]
        public string AdressToDisplayShareTP
        {
            // Joins the first address line, postal code and city with spaces; null parts leave
            // empty gaps rather than failing.
            get => Adress1 + " " + PostalCode + " " + City;
        }

        /// <summary>
        /// Single-line dump of every field, including the coordinates.
        /// </summary>
        public override string ToString()
        {
            return "{ Id : " + Id + ", Nom : " + LastName + ", Prenom : "
                   + FirstName + ", RaisonSociale : " + SocialReason + ", Adresse1 : "
                   + Adress1 + ", Adresse2 : " + Adress2 + ", Adresse3 : " + Adress3
                   + ", Adresse4 : " + Adress4 + ", CodePostale : " + PostalCode
                   + ", Ville : " + City + ", TelNumber : " + TelNumber + ", TelNumber2 : "
                   + TelNumber2 + ", Email : " + Email + ", Job : " + Job + ", Longitude : "
                   + Longitude + ", Latitude : " + Latitude + ", }";
        }
    }
}
