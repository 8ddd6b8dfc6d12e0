/*
 * Wraps sqlite-net so that marked string fields go to disk encrypted. SecureInsert gives a row a
 * random Salt if it has none and encrypts it in place before Insert. SecureGetAll and
 * SecureGetAllWithChildren read rows and decrypt them in place. Transform serves both directions,
 * building a per-row AES key from the cached master key and the row's Salt.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using SQLite;
using SQLiteNetExtensions.Attributes;
using SQLiteNetExtensions.Extensions;
using ValtaRen.Core.Security.Interfaces;
using ValtaRen.Core.Security.Model;

namespace ValtaRen.Core.Security.Data
{
    /// <summary>
    /// SQLite connection with field-level encryption: the Secure* methods encrypt and decrypt the [Secure] string
    /// properties with AES, under a key derived from KeySeed (PBKDF2, once per seed) and the row's Salt (HMAC-SHA256).
    /// A row without Salt is plain text. Every other method is plain sqlite-net. SecureInsert leaves the object in its
    /// stored (encrypted) form, so a following UpdateWithChildren writes the same values.
    /// </summary>
    public class SQLiteConnectionSecure : SQLiteConnection
    {
        /// <summary>
        /// Static and keyed by seed, so every connection opened with the same KeySeed reuses one
        /// derived key instead of rerunning 10000 PBKDF2 iterations.
        /// </summary>
        static readonly ConcurrentDictionary<string, byte[]> masterKeys = new ConcurrentDictionary<string, byte[]>();
        readonly byte[] masterKey;

        public SQLiteConnectionSecure(ISQLiteConnectionSecureConfiguration configuration)
            : base(configuration.Dbfile)
        {
            masterKey = masterKeys.GetOrAdd(configuration.KeySeed, seed =>
            {
                // The fixed salt makes the same seed always yield the same 32 bytes; a different
                // seed gives a different key for the same data.
                using (var pbkdf2 = new Rfc2898DeriveBytes(seed, Encoding.UTF8.GetBytes("ValtaRen.Core.Security"), 10000))
                    return pbkdf2.GetBytes(32);
            });
        }

        public List<T> GetAll<T>() where T : new()
        {
            return Table<T>().ToList();
        }

        public List<T> SecureGetAll<T>() where T : IModelSecure, new()
        {
            var all = Table<T>().ToList();
            foreach (var element in all)
                Transform(element, false);
            return all;
        }

        public List<T> SecureGetAllWithChildren<T>() where T : IModelSecure, new()
        {
            // SQLiteNetExtensions loads each row with its related objects; DecryptWithChildren
            // then walks that whole graph.
            var all = this.GetAllWithChildren<T>();
            foreach (var element in all)
                DecryptWithChildren(element);
            return all;
        }

        public int SecureInsert<T>(T obj) where T : IModelSecure
        {
            // An existing Salt is kept; otherwise 16 random bytes are drawn, which base64 turns
            // into a 24-character string.
            if (string.IsNullOrEmpty(obj.Salt))
            {
                var salt = new byte[16];
                using (var random = RandomNumberGenerator.Create())
                    random.GetBytes(salt);
                obj.Salt = Convert.ToBase64String(salt);
            }
            Transform(obj, true);
            return Insert(obj);
        }

        void DecryptWithChildren(object element)
        {
            if (element is IModelSecure secure)
                Transform(secure, false);
            // Follows each property carrying a relationship attribute: a collection is walked item
            // by item, a single object recursively. An element that is not IModelSecure still has
            // its children walked.
            foreach (var property in element.GetType().GetProperties().Where(p => p.IsDefined(typeof(RelationshipAttribute), true)))
            {
                var value = property.GetValue(element);
                if (value is IEnumerable children)
                    foreach (var child in children)
                        DecryptWithChildren(child);
                else if (value != null)
                    DecryptWithChildren(value);
            }
        }

        void Transform(IModelSecure element, bool encrypt)
        {
            // No Salt means the row is stored as plain text, so it is left unchanged in both
            // directions.
            if (string.IsNullOrEmpty(element.Salt))
                return;
            using (var hmac = new HMACSHA256(masterKey))
            using (var aes = Aes.Create())
            {
                // HMAC-SHA256 of the Salt under the master key gives 32 bytes, an AES-256 key of
                // this row alone.
                aes.Key = hmac.ComputeHash(Encoding.UTF8.GetBytes(element.Salt));
                // Only readable and writable string properties marked [Secure] and not [Ignore]
                // are touched; null or empty values stay as they are.
                foreach (var property in element.GetType().GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanRead && p.CanWrite
                    && p.IsDefined(typeof(SecureAttribute), true) && !p.IsDefined(typeof(IgnoreAttribute), true)))
                {
                    var value = (string)property.GetValue(element);
                    if (!string.IsNullOrEmpty(value))
                        property.SetValue(element, encrypt ? Encrypt(aes, value) : Decrypt(aes, value));
                }
            }
        }

        static string Encrypt(Aes aes, string value)
        {
            // A fresh IV for each value, so equal texts encrypt differently. The result is base64
            // of the 16-byte IV followed by the ciphertext: a 5-byte text pads to one 16-byte
            // block, giving 32 bytes and 44 characters.
            aes.GenerateIV();
            using (var encryptor = aes.CreateEncryptor())
            {
                var plain = Encoding.UTF8.GetBytes(value);
                return Convert.ToBase64String(aes.IV.Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray());
            }
        }

        static string Decrypt(Aes aes, string value)
        {
            var data = Convert.FromBase64String(value);
            // The first 16 bytes are the IV that Encrypt wrote in front; the rest is the
            // ciphertext.
            using (var decryptor = aes.CreateDecryptor(aes.Key, data.Take(16).ToArray()))
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
        }
    }
}
