/*
 * News item model deserialized from JSON keys, deriving from ModelBaseSecure, with every data
 * property marked Secure. The constructor fills placeholder values so that a fresh instance can
 * stand for the case with no news to show.
 */
using System;
using ValtaRen.Core.Security.Model;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class News : ModelBaseSecure
    {
        private string _logo = String.Empty;

        public News()
        {
            // The default title is the localized no-news text. The text fields start empty, and
            // Date starts at the local current time.
            NewsTitle = Resources.AppResources.MainNews_NoNewsToShow;
            Logo = String.Empty;
            Content = String.Empty;
            LinkLabel = String.Empty;
            LinkAdress = String.Empty;
            Date = DateTime.Now;
        }

        [Secure]
        [JsonProperty("titre")]
        public string NewsTitle { get; set; }

        [Secure]
        [JsonProperty("image")]
        public string Logo
        {
            get
            {
                // Logo never returns null: a null assigned through the setter reads back as an
                // empty string.
                if (_logo != null)
                    return _logo;
                return "";
            }
            set => _logo = value;
        }

        [Secure]
        [JsonProperty("texte")]
        public string Content { get; set; }

        [Secure]
        [JsonProperty("texteUrl")]
        public string LinkLabel { get; set; }

        [Secure]
        [JsonProperty("url")]
        public string LinkAdress { get; set; }

        [Secure]
        [JsonProperty("date")]
        public DateTime Date { get; set; }
    }
}
