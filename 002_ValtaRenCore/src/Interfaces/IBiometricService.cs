namespace ValtaRen.Core.Interfaces
{
    /// <summary>
    /// Service for biometry informations
    /// </summary>
    public interface IBiometricService
    {
        /// <summary>
        /// Ask the device if a biometric device is available and return the type of the biometric authentification (Fingerprint or FaceId)
        /// </summary>
        /// <returns>Type of biometric (Fingerprint or FaceId, empty if not available</returns>
        string GetBiometricTypeAvailable();
    }
}
