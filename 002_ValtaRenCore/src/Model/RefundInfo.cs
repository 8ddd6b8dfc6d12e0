/*
 * Holds an INSEE number, its key, a birth date and a birth rank, each mapped to a JSON key, with a
 * ToString that prints them under those JSON names.
 */
using System;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class RefundInfo
    {
        [JsonProperty("insee")] 
        public string INSEE { get; set; }
        
        [JsonProperty("cleInsee")]
        public string InseeKey { get; set; }
        
        [JsonProperty("dateNai")]
        public DateTime BirthDate { get; set; }
        
        [JsonProperty("rangNai")]
        public Int32 BirthRank { get; set; }

        public override string ToString()
        {
            // The text resembles JSON but leaves values unquoted. The birth date prints as
            // yyyy-MM-dd, which drops any time part.
            return "{  " +
                "insee : " + INSEE + ",  " +
                "cleInsee : " + InseeKey + ",  " +
                "dateNai : " + BirthDate.ToString("yyyy-MM-dd") + ",  " +
                "rangNai : " + BirthRank.ToString() +  
                " }";
        }
    }
}
