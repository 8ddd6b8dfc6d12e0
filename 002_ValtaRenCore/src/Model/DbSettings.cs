/*
 * Local settings row in SQLite holding the tutorial, fingerprint and Firebase cookie flags.
 */
using Xamarin.Forms.Internals;

namespace ValtaRen.Core.Model
{
    [Preserve(AllMembers = true)]
    public class DbSettings : ModelBase
    {
        public bool TutorialWasShown { get; set; }

        public bool FingerprintEnabled { get; set; }

        public bool FirebaseCookiesEnabled { get; set; }

    }
}
