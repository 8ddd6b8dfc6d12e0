/*
 * Stored datamatrix record with its image as base64, code and version. It has no JSON keys, so
 * default property names apply.
 */
using Xamarin.Forms.Internals;
using Newtonsoft.Json;

using ValtaRen.Core.Security.Model;
namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class Datamatrix : ModelBaseSecure
    {
        [Secure]
        public string ImageBase64 { get; set; }

        [Secure]
        public string Code { get; set; }

        [Secure]
        public int Version { get; set; }
    }
}
