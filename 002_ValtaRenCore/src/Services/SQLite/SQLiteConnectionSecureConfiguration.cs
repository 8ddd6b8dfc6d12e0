/*
 * A settable holder for the values ISQLiteConnectionSecureConfiguration exposes; nothing is
 * checked or defaulted.
 */
using ValtaRen.Core.Security.Interfaces;

namespace ValtaRen.Core.Services.SQLite
{
    public class SQLiteConnectionSecureConfiguration : ISQLiteConnectionSecureConfiguration
    {
        public string Dbfile { get; set; }
        public string KeySeed { get; set; }
        public string DbFileCopyPath { get; set; }
    }
}
