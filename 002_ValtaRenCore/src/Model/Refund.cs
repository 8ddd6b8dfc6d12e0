/*
 * One refund line as returned by the server, mapped from JSON keys: the beneficiary's first name,
 * the medical act, the care date, the refunded amount and the amount left to pay. Every field
 * carries the Secure attribute.
 */
using System;
using ValtaRen.Core.Security.Model;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class Refund : ModelBaseSecure
    {
        [Secure]
        [JsonProperty("prenomBenef")]
        public string Firstname { get; set; }

        [Secure]
        [JsonProperty("acte")]
        public string MedicalAct { get; set; }

        [Secure]
        [JsonProperty("dateSoin")]
        public DateTime CareDate { get; set; }

        [Secure]
        [JsonProperty("montantRemboursement")]
        public float Refunded { get; set; }

        [Secure]
        [JsonProperty("montantRestantCharge")]
        public float AmountToBePaid { get; set; }

        public Refund()
        {
        }
    }
}
