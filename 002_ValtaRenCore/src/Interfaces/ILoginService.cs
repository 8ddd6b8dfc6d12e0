/*
 * Contract for signing a user in, either with a UserLogin or by fingerprint, while an
 * Acr.UserDialogs progress dialog is supplied. It also reports whether fingerprint login is
 * available, whether the session is offline and which user logged in last.
 */
using Acr.UserDialogs;
using ValtaRen.Core.Model;
using System.Threading.Tasks;

namespace ValtaRen.Core.Interfaces
{
    /// <summary>
    /// Interface du service de connexion utilisateur
    /// </summary>
    public interface ILoginService
    {
        /// <summary>
        /// Connexion
        /// </summary>
        Task<bool?> Login(UserLogin userLogin, IProgressDialog dialog, bool fingerPrintAuthenticated = false);

        Task<bool?> LoginFromFingerprint(IProgressDialog dialog);

        Task<bool> IsLoginFromFingerprintAvailable();

        bool IsLogguedOffline { get; }

        UserLogin LastLogguedUser { get; }
    }
}
