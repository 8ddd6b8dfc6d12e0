/*
 * Refund request payload that extends Refund with a description, number, mail and attached image.
 * The identity fields are not stored here; they are read through from the linked RefundInfo.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using ValtaRen.Core.Security.Model;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class AskForRefund : Refund
    {
        [Secure]
        [JsonProperty("description")]
        public string Description { get; set; }

        [Secure]
        [JsonProperty("number")]
        public string Number { get; set; }

        [Secure]
        [JsonProperty("mail")]
        public string Mail { get; set; }

        [Secure]
        [JsonProperty("imageFile")]
        public byte[] ImageFile { get; set; }

        //Json ignore car il pointe sur une partie de lui même, ce qui bloque le json2file
        [Secure]
        [JsonIgnore]
        public RefundInfo RefundInfos { get; set; }

        /// <summary>
        /// Read-only pass-through to RefundInfos. RefundInfos must be assigned before serializing,
        /// since each of these four getters dereferences it without a null check.
        /// </summary>
        [Secure]
        [JsonProperty("insee")]
        public string INSEE
        {
            get => RefundInfos.INSEE;
        }        

        [Secure]
        [JsonProperty("cleInsee")]
        public string InseeKey
        {
            get => RefundInfos.InseeKey;
        }

        [Secure]
        [JsonProperty("dateNai")]
        public System.DateTime BirthDate
        {
            get => RefundInfos.BirthDate;
        }

        [Secure]
        [JsonProperty("rangNai")]
        public int BirthRank
        {
            get => RefundInfos.BirthRank;
        }

    }
}
