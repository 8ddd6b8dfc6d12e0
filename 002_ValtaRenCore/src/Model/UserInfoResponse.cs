/*
 * Response model carrying a token, cards, a phone number, a legal-terms URL and an array of
 * disabled functions. GetUserInfo turns it into a UserInfo by copying properties by name through
 * reflection, so the two classes must keep matching property names.
 */
using ValtaRen.Core.Security.Model;
using Newtonsoft.Json;
using System;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class UserInfoResponse : ModelBaseSecure
    {
        [JsonProperty("token")]
        public String Token { get; set; }

        [JsonProperty("cartesTP")]
        [SQLite.Ignore]
        [SQLiteNetExtensions.Attributes.OneToMany(CascadeOperations = SQLiteNetExtensions.Attributes.CascadeOperation.All)]
        public Card[] Cards { get; set; }

        [JsonProperty("numero_tel_renvefen")]
        public string TelephoneRenvefen { get; set; }

        [JsonProperty("url_mentions_legales")]
        public string UrlLegalTerms { get; set; }

        [SQLite.Ignore]
        [JsonProperty("fonctions_desactivees")]
        [SQLiteNetExtensions.Attributes.OneToMany(CascadeOperations = SQLiteNetExtensions.Attributes.CascadeOperation.All)] 
        public string[] DisabledFonctions { get; set; }


        /// <summary>
        /// Loops over every public property of UserInfo and reads the property of the same name on
        /// this object. Each UserInfo property therefore needs a counterpart here; otherwise
        /// GetProperty returns null and the call throws. Arrays such as Cards are assigned by
        /// reference, so both objects share the same array.
        /// </summary>
        internal UserInfo GetUserInfo()
        {
            UserInfo userInfo = new UserInfo();

            foreach (PropertyInfo p in userInfo.GetType().GetProperties())
            {
                if (p.Name == "DisabledFonctions")
                {
                    // This is the one type mismatch: the array is joined with ';', so ["a","b"]
                    // becomes "a;b", and a missing array becomes "".
                    p.SetValue(userInfo, String.Join(";", DisabledFonctions ?? new string[0]));
                }
                else
                {
                    // Properties inherited from ModelBaseSecure exist on both classes, so they are
                    // copied as well.
                    p.SetValue(userInfo, this.GetType().GetProperty(p.Name).GetValue(this));
                }
            }
            return userInfo;
        }

    }
}
