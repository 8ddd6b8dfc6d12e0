namespace ValtaRen.Core.Interfaces
{
    /// <summary>
    /// Interface du service de token
    /// </summary>
    public interface ITokenService
    {
        bool IsBase64String(string token);

        string MockToken();

        string GetTokenValue();

        /// <summary>
        /// Replaces the stored value that GetTokenValue returns.
        /// </summary>
        void UpdateTokenValue(string tokenValue);

        void DisconnectOnInvalidToken();
    }
}
