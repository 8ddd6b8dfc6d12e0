/*
 * Wraps a token string in a ModelBaseSecure model, with one Secure property that has no JSON name
 * mapping.
 */
using ValtaRen.Core.Security.Model;
using Xamarin.Forms.Internals;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class Token : ModelBaseSecure
    {
        public Token()
        {
        }

        public Token(string tokenString)
        {
            TokenString = tokenString;
        }

        [Secure]
        public string TokenString { get; set; }
    }
}
