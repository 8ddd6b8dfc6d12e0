/*
 * Hashes text with SHA-512.
 */
using System.Security.Cryptography;
using System.Text;

namespace ValtaRen.Core.Security.Service
{
    public static class CryptoService
    {
        /// <summary>
        /// SHA-512 of the UTF-8 text, as lowercase hexadecimal.
        /// </summary>
        public static string ComputeHash512(string input)
        {
            using (var sha = SHA512.Create())
            {
                var builder = new StringBuilder();
                // Each of the 64 hash bytes becomes two lowercase hex digits, so the result is
                // always 128 characters; byte 10 gives "0a".
                foreach (var b in sha.ComputeHash(Encoding.UTF8.GetBytes(input)))
                    builder.Append(b.ToString("x2"));
                return builder.ToString();
            }
        }
    }
}
