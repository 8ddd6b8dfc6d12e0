using ValtaRen.Core.Database;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using System;
using System.Text.RegularExpressions;
using MvvmCross.Platform;
using Xamarin.Forms;

namespace ValtaRen.Core.Services
{
    public class TokenService : ITokenService
    {
        /// <summary>
        /// Base64 alphabet followed by up to three '=' characters. The length check in
        /// IsBase64String adds the multiple-of-4 rule.
        /// </summary>
        private const string base64Token = @"^[a-zA-Z0-9\+/]*={0,3}$";
        public static ISQLiteService SQLiteService => Mvx.Resolve<ISQLiteService>();

        public bool IsBase64String(string token)
        {
            // Throws on a null token. Leading and trailing whitespace is ignored before both
            // checks.
            token = token.Trim();
            // Example: "QUJD" (length 4) passes, "QUJ" (length 3) fails the length check.
            return (token.Length % 4 == 0) && Regex.IsMatch(token, base64Token);
        }

        /// <summary>
        /// Token factice pour mock
        /// </summary>
        /// <returns>Un token factice</returns>
        public string MockToken()
        {
            return "ZWhmamtsYXplaGZqa2VheGZobG5mamtmZ";
        }

        /// <summary>
        /// Récupère le token enregistré en base
        /// </summary>
        /// <returns>Le token enregistré</returns>
        public string GetTokenValue()
        {
            using (var connection = SQLiteService.CreateConnection())
            {
                TokenDAO tokenDAO = new TokenDAO(connection);

                // Reads the single stored Token row through TokenDAO. The connection is disposed
                // when the method returns.
                return tokenDAO.GetSingleton().TokenString;
            }
        }

        /// <summary>
        /// Met a jour le token 
        /// </summary>
        /// <param name="tokenValue">Le nouveau token</param>
        public void UpdateTokenValue(string tokenValue)
        {
            using (var connection = SQLiteService.CreateConnection())
            {
                TokenDAO tokenDAO = new TokenDAO(connection);

                // Replaces the stored token with the new value through TokenDAO.ReloadToken.
                tokenDAO.ReloadToken(new Token(tokenValue));
            }
        }
        /// <summary>
        /// Send disconnect message
        /// </summary>
        public void DisconnectOnInvalidToken()
        {
            // Subscribers to the "Disconnect" message on TokenService react to it. This method
            // itself does not touch the stored token.
            MessagingCenter.Send(this, "Disconnect");
        }
    }
}
