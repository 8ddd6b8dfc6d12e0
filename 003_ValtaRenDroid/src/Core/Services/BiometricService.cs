using Plugin.Fingerprint;
using ValtaRen.Core.Interfaces;

namespace ValtaRen.Droid.Core.Services
{
    public class BiometricService : IBiometricService
    {
        /// <summary>
        /// Android's sensor here is a fingerprint reader; "" when the phone has none ready.
        /// </summary>
        public string GetBiometricTypeAvailable()
        {
            return CrossFingerprint.Current.IsAvailableAsync().Result ? "FingerprintAuth" : "";
        }
    }
}
