/*
 * Tests the encrypted SQLite layer: a connection built from a file and a key seed stores secure
 * fields encrypted, and decrypts them only when it has the same seed. The service's first
 * connection leaves the schema at its upgraded version. Each test works on a random temp file that
 * it deletes at the end.
 */
using System.IO;
using System.Linq;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;
using ValtaRen.Core.Services;
using ValtaRen.Core.Services.SQLite;
using Xunit;

namespace ValtaRen.Tests
{
    public class SecureStorageTests
    {
        /// <summary>
        /// Reopening the same file through this helper with another seed is how the first test
        /// checks that the seed matters.
        /// </summary>
        static SQLiteConnectionSecure Open(string file, string keySeed) =>
            new SQLiteConnectionSecure(new SQLiteConnectionSecureConfiguration { Dbfile = file, KeySeed = keySeed });

        [Fact]
        public void SecureFieldIsStoredEncryptedAndReadBackWithTheSameKeySeed()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            using (var db = Open(file, "seed-1"))
            {
                db.CreateTable<UserLogin>();
                db.SecureInsert(new UserLogin { Login = "jdupont", Password = "Renvefen2026!", IdPartner = "REN" });

                // GetAll returns the stored row as it is: the login in clear, the password
                // encrypted and a salt set. SecureGetAll decrypts the same row back.
                var stored = db.GetAll<UserLogin>().Single();
                Assert.Equal("jdupont", stored.Login);
                Assert.NotEqual("Renvefen2026!", stored.Password);
                Assert.False(string.IsNullOrEmpty(stored.Salt));
                Assert.Equal("Renvefen2026!", db.SecureGetAll<UserLogin>().Single().Password);
            }
            using (var other = Open(file, "seed-2"))
                Assert.NotEqual("Renvefen2026!", SafePassword(other));
            File.Delete(file);
        }

        [Fact]
        public void FirstConnectionOpensOnTheUpgradedSchema()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var service = new SQLiteService(new SQLiteConnectionSecureConfiguration { Dbfile = file, KeySeed = "seed-1" });
            using (var db = service.CreateConnection())
                Assert.Equal(5, db.ExecuteScalar<int>("PRAGMA user_version;"));
            File.Delete(file);
        }

        static string SafePassword(SQLiteConnectionSecure db)
        {
            try { return db.SecureGetAll<UserLogin>().Single().Password; }
            catch (System.Security.Cryptography.CryptographicException) { return null; }
        }
    }
}
